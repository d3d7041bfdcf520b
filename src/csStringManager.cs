/*
 * Creates one XML parser component per data table on this GameObject during Awake, keeps a typed
 * reference to each behind a read-only property, and registers every one of them in the serialized
 * list. That list drives the whole-set operations: InitString calls resetData on each entry,
 * checkLoad reports whether every parser's dictionary is filled, and checkFile reports whether
 * every parser flagged its file as missing. Callers read tables through the properties, which stay
 * null until Awake has run. GetStringFromXML is a shortcut into the tstring parser that returns an
 * empty string during that window instead of failing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// stringの管理（スクリプト用にstringManager作った方がいい？）
/// </summary>
public class csStringManager : MonoBehaviour {
	// パーサーを格納して管理する
	[SerializeField] private List<csXmlParserBase> _listParser = new List<csXmlParserBase>();
	// tstring.xml用のParser
	private csTStringParser _tstring = null;
	/// <summary>
	/// Like every parser property here, this returns null until Awake has assigned the component;
	/// GetStringFromXML guards this one, but callers of the other properties get no such guard.
	/// </summary>
	public csTStringParser TString { get { return _tstring; } }

	// tkeystring.xml用のParser
	private csTKeyItemParser _tkeystring = null;
	public csTKeyItemParser KeyItems { get { return _tkeystring; } }

	// titem.xml用のParser
	private csItemsParser _titem = null;
	public csItemsParser Items { get { return _titem; } }


    //t_package.xml用のParser
    private csPackageParser _tpackage = null;
    public csPackageParser Package { get { return _tpackage; } }

	// t_doubtfail.xml用のParser
	private csDoubtFailParser _tdoubtFail = null;
	public csDoubtFailParser DoubtFail { get { return _tdoubtFail; } }

    // m_doubtmaster.xml用のParser
    private csDoubtMasterParser _tdoubtMaster = null;
    public csDoubtMasterParser DoubtMaster { get { return _tdoubtMaster; } }

    // tdoubtaction.xml用のParser
    private csDoubtActionParser _tdoubtAction = null;
    public csDoubtActionParser DoubtAction { get { return _tdoubtAction; } }

	// tcoin....
	private csCoinParser _tcoin = null;
	public csCoinParser Coin { get { return _tcoin; } }

	/// <summary>
	/// Fields without a file comment follow the same pattern: each is assigned once in Awake,
	/// exposed read-only, and reached through _listParser for the bulk checks.
	/// </summary>
	private csCameraworksParser _tcameraworks = null;
	public csCameraworksParser Cameraworks { get { return _tcameraworks; } }

	private csBlurworksParser _tblurworks = null;
	public csBlurworksParser BlurWorks { get { return _tblurworks; } }

	// fade....
	private csFadeParser _tfade = null;
	public csFadeParser Fade { get { return _tfade; } }

	// eyeoffset....
	private csEyeOffsetParser _teyeoffset = null;
	public csEyeOffsetParser EyeOffset { get { return _teyeoffset; } }
	
	private csCharInfoParser _tcharinfo = null;
	public csCharInfoParser CharInfo { get { return _tcharinfo; } }

	// scenePosition....
	private csScenePositionParser _tscenePosition = null;
	public csScenePositionParser ScenePosition { get { return _tscenePosition; } }

	// t_imgs.xml用のParser
	private csImgsParser _timgs = null;
	public csImgsParser Imgs { get { return _timgs; } }

    // t_bgs.xml用のParser
    private csBgsParser _tbgs = null;
    public csBgsParser Bgs { get { return _tbgs; } }

	// t_efs.xml用のParser
	private csEfsParser _tefs = null;
	public csEfsParser Efs { get { return _tefs; } }

	// t_tutorialdata.xml用のParser
	private csTutorialDataParser _ttutorialData = null;
	public csTutorialDataParser TutorialData { get { return _ttutorialData; } }

	// m_tutorialmaster.xml用のParser
	private csTutorialMasterParser _ttutorialMaster = null;
	public csTutorialMasterParser TutorialMaster { get { return _ttutorialMaster; } }

	// m_btns.xml用のParser
	private csBtnsParser _tbtns = null;
	public csBtnsParser Btns { get { return _tbtns; } }

	private csShaderParser _tshaders = null;
	public csShaderParser Shaders { get { return _tshaders; } }

	private csShaderValueParser _tshaderValues = null;
	public csShaderValueParser ShaderValues { get { return _tshaderValues; } }

	private csStaffRollParser _tstaffroll = null;
	public csStaffRollParser StaffRoll { get { return _tstaffroll; } }

	private csTranslateParser _ttranslate = null;
	public csTranslateParser Translate { get { return _ttranslate; } }

	/// <summary>
	/// SceSeason is declared ahead of SceRoute but is added to the list much later in Awake;
	/// declaration order has no effect, and only the Add order decides iteration order.
	/// </summary>
	private csSceSeasonParser _tsceSeasonParser = null;
	public csSceSeasonParser SceSeason { get { return _tsceSeasonParser; } }
			
	private csSceRouteParser _tsceroute = null;
	public csSceRouteParser SceRoute { get { return _tsceroute; } }

    private csSceStageParser _tscestage = null;
    public csSceStageParser SceStage { get { return _tscestage; } }

    private csSceMasterParser _tscemaster = null;
    public csSceMasterParser SceMaster { get { return _tscemaster; } }
    
    //フォント
    private csStoryFontParse _tstoryfont = null;
    public csStoryFontParse StoryFont { get { return _tstoryfont; } }

	private csNetaParser _tneta = null;
	public csNetaParser Neta { get { return _tneta; } }

	private csMissionParser _tmission = null;
	public csMissionParser Mission { get { return _tmission; } }

	private csSideMasterParser _tsideMaster = null;
	public csSideMasterParser SideMaster { get { return _tsideMaster; } }

	private csMoePhoneParser _tmoePhone = null;
	public csMoePhoneParser MoePhone { get { return _tmoePhone; } }

	private csEmotionParse _temotion = null;
	public csEmotionParse Emotion { get { return _temotion; } }

	private csMemoParser _tmemo = null;
	public csMemoParser Memo { get { return _tmemo; } }

	private csTCharProfileParser _tcharProfile = null;
	public csTCharProfileParser CharProfile { get { return _tcharProfile; } }

	private csCharFileInfoParser _tcharFileInfo = null;
	public csCharFileInfoParser CharFileInfo { get { return _tcharFileInfo; } }

	private csDetectParser _tdetectParser = null;
	public csDetectParser Detect { get { return _tdetectParser; } }

	private csSuspectDataParser _tsuspectDataParser = null;
	public csSuspectDataParser SuspectData { get { return _tsuspectDataParser; } }

	private csSceSubAttributeParser _tsceSubAttributeParser = null;
	public csSceSubAttributeParser SceSubAttribute { get {return _tsceSubAttributeParser;}}

	private csBannerParser _tbannerparser = null;
	public csBannerParser Banner { get { return _tbannerparser; } }

	private csSetPopupParser _tpopupParser = null;
	public csSetPopupParser SetPopup { get { return _tpopupParser; } }

	private csSetPopupCoinsParser _tpopupCoinParser = null;
	public csSetPopupCoinsParser SetPopupCoins { get { return _tpopupCoinParser; } }
	
	private csMapMiniParser _tmapMiniParser = null;
	public csMapMiniParser MapMini { get {return _tmapMiniParser;} }
	
	private csCoinRelationParser _tcoinRelation = null;
	public csCoinRelationParser CoinRelation { get { return _tcoinRelation;} } 

	private csGachaMissionParser _tgachaMission = null;
	public csGachaMissionParser GachaMission { get { return _tgachaMission; } }
	
    /// <summary>
    /// Unlike its neighbours it has no explicit initializer, but as a reference field it still
    /// starts as null, so its property behaves the same before Awake.
    /// </summary>
    private csStoryIntroductionParser _tstoryIntoroduction;
	public csStoryIntroductionParser StoryIntroduction { get { return _tstoryIntoroduction; } }
	
	/// <summary>
	/// Scenario another master.
	/// </summary>
	private csSceAnotherMasterParser _tsceanothermaster = null;
	public csSceAnotherMasterParser SceAnotherMaster { get { return _tsceanothermaster; } }


	/// <summary>
	/// Loadが終了しているか.
	/// </summary>
	/// <returns>The load.</returns>
	public bool checkLoad(){
		//全てのディクショナリにデータが入っているかチェック
		//入ってなければfalseを返す
		foreach( csXmlParserBase p in _listParser){
			// The scan stops at the first parser whose dictionary is not yet filled, so later
			// parsers are not queried; with an empty list the loop is skipped and the method
			// reports true.
			if(!p.checkDic()){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Filenotfoundかどうか.
	/// </summary>
	public bool checkFile(){
		// This uses the opposite quantifier from checkLoad over the same list: the result is true
		// only when every registered parser reports IsFileNotFound, so a single parser that found
		// its file makes it false, and an empty list also yields true.
		foreach(csXmlParserBase p in _listParser){
			if(!p.IsFileNotFound){
				return false;
			}
		}
		return true;
	}


	/// <summary>
	/// Creating the parsers in Awake means they exist before Start runs on components loaded
	/// alongside this one, so those components can already read the properties or poll checkLoad.
	/// </summary>
	void Awake () {

		// This runs before any parser is added below, so it resets only entries already present in
		// the serialized list (none when that list is left at its empty default); the parsers
		// created in this method are not reset by this call.
		InitString();

		// AddComponent attaches each parser to this same GameObject, so they share its lifetime;
		// the Add order also fixes the order in which InitString, checkLoad and checkFile visit
		// them, with any entries already serialized in the list staying ahead of these.
		_titem = gameObject.AddComponent<csItemsParser>();
		_listParser.Add(_titem);

        _tpackage = gameObject.AddComponent<csPackageParser>();
        _listParser.Add(_tpackage);

		// This is the parser GetStringFromXML reads from; it is registered like the others, so
		// checkLoad also waits for its dictionary.
		_tstring = gameObject.AddComponent<csTStringParser>();
		_listParser.Add(_tstring);

		_tkeystring = gameObject.AddComponent<csTKeyItemParser>();
		_listParser.Add(_tkeystring);

		_tcoin = gameObject.AddComponent<csCoinParser>();
		_listParser.Add(_tcoin);

		_tcameraworks = gameObject.AddComponent<csCameraworksParser>();
		_listParser.Add(_tcameraworks);

		_tblurworks = gameObject.AddComponent<csBlurworksParser>();
		_listParser.Add(_tblurworks);

		_tfade = gameObject.AddComponent<csFadeParser>();
		_listParser.Add(_tfade);

		_teyeoffset = gameObject.AddComponent<csEyeOffsetParser>();
		_listParser.Add(_teyeoffset);

		_tcharinfo = gameObject.AddComponent<csCharInfoParser>();
		_listParser.Add(_tcharinfo);

		_tscenePosition = gameObject.AddComponent<csScenePositionParser>();
		_listParser.Add(_tscenePosition);

        _timgs = gameObject.AddComponent<csImgsParser>();
		_listParser.Add(_timgs);

        _tbgs = gameObject.AddComponent<csBgsParser>();
        _listParser.Add(_tbgs);

		_tefs = gameObject.AddComponent<csEfsParser>();
		_listParser.Add(_tefs);

		_ttutorialData = gameObject.AddComponent<csTutorialDataParser>();
		_listParser.Add(_ttutorialData);

		_ttutorialMaster = gameObject.AddComponent<csTutorialMasterParser>();
		_listParser.Add(_ttutorialMaster);

		_tbtns = gameObject.AddComponent<csBtnsParser>();
		_listParser.Add(_tbtns);

		_tshaders = gameObject.AddComponent<csShaderParser>();
		_listParser.Add(_tshaders);

		_tshaderValues = gameObject.AddComponent<csShaderValueParser>();
		_listParser.Add(_tshaderValues);

		_tstaffroll = gameObject.AddComponent<csStaffRollParser>();
		_listParser.Add(_tstaffroll);

		_ttranslate = gameObject.AddComponent<csTranslateParser>();
		_listParser.Add(_ttranslate);

		_tsceroute = gameObject.AddComponent<csSceRouteParser>();
		_listParser.Add(_tsceroute);

        _tscestage = gameObject.AddComponent<csSceStageParser>();
        _listParser.Add(_tscestage);

        _tscemaster = gameObject.AddComponent<csSceMasterParser>();
        _listParser.Add(_tscemaster);
        
        _tstoryfont = gameObject.AddComponent<csStoryFontParse>();
        _listParser.Add(_tstoryfont);

		_tbannerparser = gameObject.AddComponent<csBannerParser>();
		_listParser.Add(_tbannerparser);

		_tsceSubAttributeParser = gameObject.AddComponent<csSceSubAttributeParser>();
		_listParser.Add(_tsceSubAttributeParser);

		_tpopupParser = gameObject.AddComponent<csSetPopupParser>();
		_listParser.Add(_tpopupParser);

		_tpopupCoinParser = gameObject.AddComponent<csSetPopupCoinsParser>();
		_listParser.Add(_tpopupCoinParser);

		_tmapMiniParser = gameObject.AddComponent<csMapMiniParser>();
		_listParser.Add(_tmapMiniParser);

		_tcoinRelation = gameObject.AddComponent<csCoinRelationParser>();
		_listParser.Add(_tcoinRelation);

		_tcharProfile = gameObject.AddComponent<csTCharProfileParser>();
		_listParser.Add(_tcharProfile);
		_tcharFileInfo = gameObject.AddComponent<csCharFileInfoParser> ();
		_listParser.Add (_tcharFileInfo);

		_tdetectParser = gameObject.AddComponent<csDetectParser>();
		_listParser.Add(_tdetectParser);

		_tsuspectDataParser = gameObject.AddComponent<csSuspectDataParser>();
		_listParser.Add(_tsuspectDataParser);
				
		_tsceSeasonParser = gameObject.AddComponent<csSceSeasonParser>();
		_listParser.Add(_tsceSeasonParser);

		_tmemo = gameObject.AddComponent<csMemoParser>();
		_listParser.Add(_tmemo);

		_tneta = gameObject.AddComponent<csNetaParser> ();
		_listParser.Add (_tneta);
		
		_tmission = gameObject.AddComponent<csMissionParser>();
		_listParser.Add(_tmission);
		
		_tsideMaster = gameObject.AddComponent<csSideMasterParser>();
		_listParser.Add(_tsideMaster);

		_tmoePhone = gameObject.AddComponent<csMoePhoneParser>();
		_listParser.Add(_tmoePhone);

		_tdoubtAction = gameObject.AddComponent<csDoubtActionParser>();
		_listParser.Add(_tdoubtAction);

		_tdoubtFail = gameObject.AddComponent<csDoubtFailParser>();
		_listParser.Add(_tdoubtFail);

		_tdoubtMaster = gameObject.AddComponent<csDoubtMasterParser>();
		_listParser.Add(_tdoubtMaster);

		_temotion = gameObject.AddComponent<csEmotionParse>();
		_listParser.Add(_temotion);

		_tgachaMission = gameObject.AddComponent<csGachaMissionParser>();
		_listParser.Add(_tgachaMission);

		_tstoryIntoroduction = gameObject.AddComponent<csStoryIntroductionParser>();
		_listParser.Add(_tstoryIntoroduction);

		// This is the last entry registered, so checkLoad and checkFile reach it only after every
		// earlier parser has passed their test.
		_tsceanothermaster = gameObject.AddComponent<csSceAnotherMasterParser>();
		_listParser.Add(_tsceanothermaster);
	}


	/// <summary>
	/// stringのロード.
	/// </summary>
	public void InitString () {
		//全部作り直し

		foreach( csXmlParserBase p in _listParser){
			// Each registered parser's own resetData is called in registration order; what that
			// clears or reloads is up to each parser, and checkLoad afterwards reflects whatever
			// state it leaves behind.
			p.resetData();
		}
	}


		/// <summary>
		/// Gets the string.
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="key">Key.</param>
		public string GetStringFromXML(string key)
		{
			//nullだったら空文字列を返す
			if(_tstring == null) {
				// This branch is reached when the method is called before Awake has created the
				// parser, or on a component whose Awake never ran; the caller gets an empty string
				// instead of a null reference exception.
				Debug.Log ("_tstring == null");
				return string.Empty;
        }
		// The lookup itself, including what comes back for an unknown key, is left to the parser's
		// getString.
		return _tstring.getString(key);
		}

}
