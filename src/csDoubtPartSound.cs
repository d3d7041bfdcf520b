/*
 * Maps each door-and-key effect kind to a sound file name and plays it through C.GM().SoundMgr,
 * either at once or after a delay. Awake fills the lookup table. Play looks a kind up and either
 * plays the joined path now or hands it to the DelayPlay coroutine, which waits and then plays the
 * same path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//=====================================================================================
/// <summary>
/// 盗g知:保Html遏婪
/// </summary>
//=====================================================================================
public class csDoubtPartSound : MonoBehaviour
{
	//=========================================================================
	/// <summary>
	/// 音C型
	/// </summary>
	//=========================================================================
	public enum SoundTypeKind
	{
		/// 想
		KeyKira=0,
		/// 正解OK!巴`ン
		DoorCorrect,
		/// 禝eいK金ヂ冡`ン
		DoorInCorrect,
		/// 邸辘悉搿`ン
		DoorOpen,
		/// 、掘、掘(Д、
		DoubtAction,
	}
	
	// 音iホトファイル名卮Α
	private Dictionary<SoundTypeKind,string> _fileNameDictionary;
		
	void Awake()
	{
		// Play depends on this table, so it can only be used after Awake has run on this
		// component.
		_fileNameDictionary = new Dictionary<SoundTypeKind, string>();
		_fileNameDictionary.Add(SoundTypeKind.KeyKira,"se_doubtpart_keykira");
		_fileNameDictionary.Add(SoundTypeKind.DoorCorrect,"se_doubtpart_correct");
		_fileNameDictionary.Add(SoundTypeKind.DoorInCorrect,"se_doubtpart_incorrect");
		_fileNameDictionary.Add(SoundTypeKind.DoorOpen,"se_doubtpart_dooropen");
		_fileNameDictionary.Add(SoundTypeKind.DoubtAction,"se_doubtpart_doubt");
	}
	
	//=========================================================================
	/// <summary>
	/// 音苇
	/// </summary>
	/// <param name="soundType">音C型</param>
	/// <param name="delay">_始き 0:卧更s</param>
	//=========================================================================
	public void Play(SoundTypeKind soundType,float delay=0f)
	{
		// A kind missing from the table is ignored without error; Awake adds all five enum values.
		if(_fileNameDictionary.ContainsKey(soundType) == true)
		{
			if(C.GM() != null)
			{
				// A delay of zero or below plays at once, e.g. Play(DoorOpen) plays
				// Project/Thief/Sound/DoubtPart/se_doubtpart_dooropen.
				if(delay <= 0f)
				{
					C.GM().SoundMgr.play("Project/Thief/Sound/DoubtPart/"+_fileNameDictionary[soundType]);
				}
				else
				{
					StartCoroutine(DelayPlay(soundType,delay));
				}
			}
		}	
	}
	
	IEnumerator DelayPlay(SoundTypeKind soundType,float delay)
	{
		// The coroutine belongs to this component, so deactivating or destroying its GameObject
		// during the wait drops the sound.
		yield return new WaitForSeconds(delay);
		C.GM().SoundMgr.play("Project/Thief/Sound/DoubtPart/"+_fileNameDictionary[soundType]);
	}
}
