/*
 * Story data for minigame one. It adds an EndType enum and maps the base end-type string to it.
 * Its setData overload forwards to the base with seasonEndFlag fixed at false and takes three
 * doubt arguments without storing them.
 */
using System.Collections.Generic;

/// <summary>
/// ミニゲーム１　イベントデータの身辺管理用.
/// </summary>
public class csStoryDatasMoney : csStoryDatas
{
	
	
	/// <summary>
    /// エンドタイプ
    /// </summary>
    public enum EndType {
    	/// <summary>
    	/// None is the fallback that SceEndType returns for any code it does not recognise.
    	/// </summary>
    	None = 0,
    	Dobon,
	    Another,
        Normal,
        Bad,
        GoodSub,
        GoodMain,
        GoodSpecial
        }
        
	private static Dictionary<string, int> m_Title = null;

	~csStoryDatasMoney ()
	{
	}
    
    /// <summary>
 	 ///エンドタイプをかえす.
 	 /// </summary>
    public csStoryDatasMoney.EndType SceEndType
    {
    	get 
    	{

			EndType type = EndType.None;
			// Exact, case-sensitive match on two-letter codes. For example, "GM" gives GoodMain,
			// while an empty string after clearData, or "gm", gives None.
			switch (_endType) {
		        case "DD" : type = EndType.Dobon;  break;
		        case "AR" : type = EndType.Another;    break;
		        case "NN" : type = EndType.Normal;    break;
		        case "BB" : type = EndType.Bad;    break;
		        case "GS" : type = EndType.GoodSub;    break;
		        case "GM" : type = EndType.GoodMain;    break;
				case "GE" : type = EndType.GoodSpecial;    break;
			}
			return type;
    	}
    }
    
    /// <summary>
 	 ///データをセット.
 	 /// </summary>
    public void setData(string sceneMasterId, string stageTitle,
    					string stageSubTitle, string sceneSubTitle,
    					bool stageEndFlag, bool sceneEndFlag, bool routeEndFlag,
                        string stageEndType, bool firstBadEndFlag,
						int doubtSuccesssCount, int doubtMaxCount, bool doubtsFlag)
    {
    	// Resolves to the ten-argument base setData; the doubt count, maximum and flag are not
    	// passed on.
    	setData(sceneMasterId, stageTitle, stageSubTitle, sceneSubTitle, stageEndFlag, sceneEndFlag, routeEndFlag, false, stageEndType, firstBadEndFlag);
    }

    /// <summary>
    /// データを削除.
    /// </summary>
    public override void clearData()
    {
    	// Adds nothing beyond the base reset.
    	base.clearData();
    }
}
