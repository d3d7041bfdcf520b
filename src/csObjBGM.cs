/*
 * Plays one background music clip on the attached AudioSource and eases its volume toward a target
 * each frame. Play sets the clip, the target (master) volume and the fade speeds, then starts a
 * fade-in. Stop only raises a flag; Update later lowers the volume to zero, stops playback and
 * destroys the GameObject. setMasterVolume, setVolumeSilent and setVolumeMax move either the
 * target or the current level, and Update then walks the level back toward the target.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class csObjBGM : MonoBehaviour
{

	private AudioSource _audioSource;
	/// <summary>
	/// Level being steered. Update copies it to the AudioSource before changing it, so the source
	/// always runs one frame behind this value.
	/// </summary>
	private float _curVolume;
	private bool _isFadeIn;
	private bool _isFadeOut;
	private float _fadeSpeed = 1.0f;
	private float _fadeOutSpeed = 1.0f;
	//マスターボリューム
	private float _masterVolume = 1.0f;
	public float MasterVolume { get { return _masterVolume; } }

	/// <summary>
	/// 音楽が再生されているかどうか
	/// </summary>
	/// <returns><c>true</c>再生中，<c>false</c>再生終了か停止中．</returns>
	public bool isPlaying()
	{
		return _audioSource.isPlaying;
	}

	/// <summary>
	/// prefabからインスタンス化
	/// </summary>
	/// <returns>生成したGameObject</returns>
	/// <param name="parent">Parent.</param>
	public static GameObject getObjectFromPrefab(GameObject parent)
	{
		string path = "Prefabs/Common/ObjBGM";
		GameObject item = Instantiate(Resources.Load(path), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		if(item == null){
			Debug.Log("ERROR !!!! createInstance !!!!!!!!! item is null");
		}
		item.transform.parent = parent.transform;

		return item;
	}

	public static csObjBGM getComponentFromPrefab(GameObject parent)
	{

		csObjBGM component = null;
		GameObject item = getObjectFromPrefab(parent);
		if(item != null){
			component = item.GetComponent<csObjBGM>();
		}
		return component;
	}

	// Use this for initialization
	void Awake ()
	{
		_audioSource = gameObject.GetComponent<AudioSource>();
	}

	void Start ()
	{
	}

	
	// Update is called once per frame
	void Update()
	{

		//ボリュームが違うとき
		if(_audioSource.volume != _curVolume) {
			_audioSource.volume = _curVolume;
		}

		// フェードイン
		if (_isFadeIn)	{
			// The step scales with the master volume, so a fade-in from zero takes 1/fadeSpeed
			// seconds. With fadeSpeed 2 and master 0.6, the level rises 1.2 per second and reaches
			// 0.6 in 0.5 s.
			_curVolume += _masterVolume * _fadeSpeed * Time.deltaTime;
			if (_curVolume >= _masterVolume) {
				_curVolume = _masterVolume;
				_isFadeIn = false;
			}
		}
		// フェードアウト
		else if (_isFadeOut) {
			// This branch comes after the fade-in branch, so a fade-out waits for any running
			// fade-in to end. At zero the GameObject is destroyed, so this instance is not reused.
			_curVolume -= _masterVolume * _fadeOutSpeed * Time.deltaTime;
			if (_curVolume <= 0.0f) {
				_curVolume = 0.0f;
				_isFadeOut = false;
				_audioSource.Stop ();
				Destroy(gameObject);
			}
		}
		// 音量を上げる
		else if (_curVolume < _masterVolume)
		{
			// Outside fades, the level moves by fadeSpeed per second, not scaled by the master
			// volume.
			_curVolume += _fadeSpeed * Time.deltaTime;
			if (_curVolume >= _masterVolume)
			{
				_curVolume = _masterVolume;
			}
		}
		// 音量を下げる
		else if (_masterVolume < _curVolume)
		{
			_curVolume -= _fadeOutSpeed * Time.deltaTime;
			if (_curVolume <= _masterVolume)
			{
				_curVolume = _masterVolume;
			}
		}
	}

	/// <summary>
	/// 音楽を再生
	/// </summary>
	/// <param name="clip">再生するAudioクリップ</param>
	/// <param name="masterVolume">マスターボリューム</param>
	/// <param name="fadeSpeed">フェード速度</param>
	public void Play(AudioClip clip, float masterVolume, float fadeSpeed)
	{
		Play (clip, masterVolume, fadeSpeed, fadeSpeed);
	}

	public void Play(AudioClip clip, float masterVolume, float fadeSpeed, float fadeOutSpeed)
	{
		_audioSource.clip = clip;
		_masterVolume = masterVolume;
		_fadeSpeed = fadeSpeed;
		_fadeOutSpeed = fadeOutSpeed;
		_isFadeIn = true;
		_audioSource.volume = 0.0f;
		_audioSource.Play();
	}

	/// <summary>
	/// 音楽を停止させる
	/// </summary>
	public void Stop()
	{
		_isFadeOut = true;
	}

	/// <summary>
	/// マスターボリュームの値を設定
	/// 現在の音量はUpdateで徐々にこの値に近づく
	/// </summary>
	/// <param name="masterVolume">Master volume.</param>
	public void setMasterVolume(float masterVolume)
	{
		_masterVolume = masterVolume;
	}

	/// <summary>
	/// すぐに0に設定
	/// </summary>
	public void setVolumeSilent()
	{
		_curVolume = 0;
	}

	public void setVolumeMax()
	{
		_curVolume = _masterVolume;
	}
}
