using System;
using UnityEngine;

/// <summary>
/// Decision popup that reuses the memo popup's NT_OP and NT_CL command strings.
/// </summary>
public class csStoryDesisionSelectPop : MonoBehaviour
{
	#region -secure-
	
	/* 本体部オブジェクト*/
    [SerializeField]
	private GameObject _contents;

	/* 見出しタグ*/
	[SerializeField]
	private UILabel _labelName;

	/* 本文*/
	[SerializeField] 
	private UILabel _labelMemo;
	
	#endregion

    #region public method

	public	static csStoryDesisionSelectPop	createFromPrefab( GameObject parent )
	{
		string prefabPath = "Prefabs/Story/Animation/StoryDesisionSelect";
		GameObject obj = csAssistFunc.LoadResObj( parent, prefabPath );
		csStoryDesisionSelectPop instance = obj.GetComponent<csStoryDesisionSelectPop>();
		
		
		return instance;
	}

	/// <summary>
	/// 開始時のハンドラ.
	/// </summary>
	/// <returns><c>true</c>, if animation start was started, <c>false</c> otherwise.</returns>
	/// <param name="animationStr">Animation string.</param>
	/// <param name="row">Row.</param>
	/// <param name="storyDatas">Story datas.</param>
	public	bool	startAnimationStart( string animationStr, csStory.RowData row , csStoryDatas storyDatas )
	{
		bool	res	= false;
		
		if ( animationStr.Equals( "NT_OP" ) )
		{
			csGameManager gm = C.GM();

			string name = gm.StrMgr.CharInfo.getName( row.UCharNo.ToString() );
			openProfile( name, null );
		}
		else if ( animationStr.Equals( "NT_CL" ) )
		{
			// プロフィール終了
			closeProfile();
		}
		return res;
	}
	
	/// <summary>
	/// 終了時のハンドラ.
	/// </summary>
	/// <returns><c>true</c>, if animation end was started, <c>false</c> otherwise.</returns>
	/// <param name="animationStr">Animation string.</param>
	/// <param name="row">Row.</param>
	/// <param name="storyDatas">Story datas.</param>
	public	bool	startAnimationEnd( string animationStr, csStory.RowData row , csStoryDatas storyDatas )
	{
		bool	res	= false;
		
		
		return res;
	}
    #endregion

    #region private method
    /// <summary>
    ///  初期化
    /// </summary>
    private void Awake()
    {
        _contents.SetActive( false );
        _labelName.text = string.Empty;
    }

	/// <summary>
	/// プロフィールを開く
	/// </summary>
	/// <param name="name">キャラ名</param>
	/// <param name="memo">説明文</param>
	private void openProfile( string name, string memo )
	{
		if ( _labelName )
		{
			if ( name != null )
				_labelName.text = name;
			else
				_labelName.text = string.Empty;
		}
		
		if ( _labelMemo )
		{
			if ( memo != null )
				_labelMemo.text = memo;
			else
				_labelMemo.text = string.Empty;
		}

		if ( _labelName != null && _labelMemo != null )
		{
			_contents.SetActive( true );
		}
	}

	/// <summary>
	/// プロフィールを閉じる
	/// </summary>
	private void closeProfile()
	{
		_contents.SetActive( false );
	}

    #endregion
}
