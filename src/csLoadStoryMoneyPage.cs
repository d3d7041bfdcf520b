/*
 * Loading screen for the story minigame. On Awake it picks one of four named clips from the
 * attached Animation at random and plays it on loop. Its three process-update methods accept text
 * and have empty bodies.
 */
using System;
using UnityEngine;


/// <summary>
/// ミニゲームストーリーロード中の画面
/// </summary>
public class csLoadStoryMoneyPage :MonoBehaviour
{
    [SerializeField]
    private Animation _animation;

    
	private void Awake() {

        //アニメーション
        string[] targetArray = { "LoadAnimation01", "LoadAnimation02", "LoadAnimation03", "LoadAnimation04" };
        // The integer overload of Random.Range excludes the upper bound, so index is 0 to 3 and
        // always matches one of the four names in targetArray.
        int index = UnityEngine.Random.Range(0, 4);
        _animation.clip = _animation.GetClip(targetArray[index]);
        _animation.wrapMode = WrapMode.Loop;
        _animation.Play();
	}

    /// <summary>
    /// プロセスのメモリを出力する
    /// </summary>
    /// <param name="mem"></param>
    public void UpdateProcMem(string mem)
    {

    }

    /// <summary>
    /// プロセスの％を出力する
    /// </summary>
    /// <param name="per"></param>
    public void UpdateProcPer(string per)
    {

    }

    /// <summary>
    /// プロセスの名前を記述する
    /// </summary>
    public void UpdateProcName(string name)
	{
        
	}




}
