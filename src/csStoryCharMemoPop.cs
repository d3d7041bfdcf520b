using System;
using UnityEngine;

/// <summary>
/// Memo popup driven by the story script's NT_OP and NT_CL commands.
/// </summary>
public class csStoryCharMemoPop : MonoBehaviour
{
	#region -constant-

	/* 開始則値*/
	public	const	string	kKEY_OPEN	= "NT_OP";
	
	/* 終了則値*/
	public	const	string	kKEY_CLOSE	= "NT_CL";

	#endregion

	#region -secure-

	[SerializeField]
	private GameObject _contents = null;

	[SerializeField]
	private UILabel _labelName = null;

	[SerializeField] 
	private UILabel _labelMemo = null;

	#endregion

	#region public method

	/// <summary>
	/// Prefabから生成.
	/// </summary>
	/// <param name="parent">親オブジェクト.</param>
	public	static csStoryCharMemoPop	createFromPrefab( GameObject parent )
	{
		string prefabPath = "Prefabs/Story/Animation/StoryCharMemo";
		GameObject obj = csAssistFunc.LoadResObj( parent, prefabPath );
 		csStoryCharMemoPop instance = obj.GetComponent< csStoryCharMemoPop >();

		
		return instance;
	}

	/// <summary>
	/// 開始演出用メソッド.
	/// </summary>
	/// <returns><c>true</c>, if animation start was started, <c>false</c> otherwise.</returns>
	/// <param name="animationStr">Animation string.</param>
	/// <param name="row">Row.</param>
	/// <param name="storyDatas">Story datas.</param>
	/// <param name="saveManager">Save manager.</param>
	public	bool	startAnimationStart( string animationStr, csStory.RowData row , csStoryDatas storyDatas , csStorySaveManager saveManager )
	{
		bool	res	= false;
		
		// On open the character name is looked up and shown.
		if ( animationStr.Equals( kKEY_OPEN ) )
		{
			csGameManager gm = C.GM();

			string name = gm.StrMgr.CharInfo.getName( row.UCharNo.ToString() );
			openProfile( name, null );
		}
		else if ( animationStr.Equals( kKEY_CLOSE ) )
		{
			// プロフィール終了
			closeProfile();
		}
		return res;
	}
	
	/// <summary>
	/// 終了演出用メソッド.
	/// </summary>
	/// <returns><c>true</c>, if animation finish was finished, <c>false</c> otherwise.</returns>
	/// <param name="animationStr">Animation string.</param>
	/// <param name="row">Row.</param>
	/// <param name="storyDatas">Story datas.</param>
	/// <param name="saveManager">Save manager.</param>
	public	bool	startAnimationFinish( string animationStr, csStory.RowData row , csStoryDatas storyDatas , csStorySaveManager saveManager )
	{
		bool	res	= false;
		
		
		return res;
	}
	
	/// <summary>
	/// 終了時のハンドラ.
	/// </summary>
	/// <returns><c>true</c>, if animation end was started, <c>false</c> otherwise.</returns>
	/// <param name="animationStr">Animation string.</param>
	/// <param name="row">Row.</param>
	/// <param name="storyDatas">Story datas.</param>
	/// <param name="saveManager">Save manager.</param>
	public	bool	startAnimationEnd( string animationStr, csStory.RowData row , csStoryDatas storyDatas , csStorySaveManager saveManager )
	{
		bool	res	= false;
		
		
		return res;
	}

	#endregion

	#region private method
	/// <summary>
	/// Awake
	/// </summary>
	private void Awake()
	{
        _contents.SetActive( false );
        _labelName.text = string.Empty;
	}

	/// <summary>
	/// プロフィール表示
	/// </summary>
	/// <param name="name">キャラ名</param>
	private void openProfile( string name, string memo )
	{
		if ( _labelName )
		{
			if ( name != null )
				_labelName.text = name;
			else
				_labelName.text = string.Empty;
		}

		if (_labelMemo)
		{
			if (memo != null)
				_labelMemo.text = memo;
			else
				_labelMemo.text = string.Empty;
		}

		if (_labelName != null && _labelMemo != null)
		{
			_contents.SetActive(true);
		}
	}

	/// <summary>
	/// ポップ非表示
	/// </summary>
	private void closeProfile()
	{
		_contents.SetActive( false );
	}

	#endregion
}
