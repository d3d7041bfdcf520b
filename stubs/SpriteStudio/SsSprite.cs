// Stand-in for SpriteStudio's SsSprite, the component that plays an SsAnimation.
// Written for this project from its callers in src: the frame advances with time in Update,
// and a finished play count stops it and calls AnimationFinished. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class SsSprite : MonoBehaviour
{
	public delegate void AnimationCallback(SsSprite sprite);

	// Frames played per second at Speed 1.
	const float kFramesPerSecond = 30f;

	public Material[] _materials = new Material[0];
	public AnimationCallback AnimationFinished;
	public bool PlayAtStart = true;
	public bool DestroyAtEnd;
	// 0 loops; n stops after n passes.
	public int PlayCount;
	public float Speed = 1f;
	public float AnimFrame;
	public int EndFrame;

	SsAnimation _animation;
	SsPart[] _parts;
	bool _isPlaying;
	int _playedCount;

	/// <summary>
	/// Setting an animation rewinds to frame 0, takes its end frame, parts and materials, and
	/// starts it when PlayAtStart is set.
	/// </summary>
	public SsAnimation Animation {
		get { return _animation; }
		set {
			_animation = value;
			_isPlaying = false;
			_playedCount = 0;
			AnimFrame = 0f;
			if (value == null) {
				EndFrame = 0;
				_parts = null;
				_materials = new Material[0];
				return;
			}
			EndFrame = value.EndFrame;
			_parts = new SsPart[] { new SsPart() };
			List<Material> materials = new List<Material>();
			foreach (SsImageFile image in value.ImageList) {
				materials.AddRange(image.materials);
			}
			_materials = materials.ToArray();
			if (PlayAtStart) {
				Play();
			}
		}
	}

	public SsPart[] GetParts() {
		return _parts;
	}

	public void Play() {
		_isPlaying = _animation != null;
		_playedCount = 0;
	}

	public void Pause() {
		_isPlaying = false;
	}

	public bool IsPlaying() {
		return _isPlaying;
	}

	void Update() {
		if (!_isPlaying) {
			return;
		}
		AnimFrame += Speed * kFramesPerSecond * Time.deltaTime;
		if (AnimFrame <= EndFrame) {
			return;
		}
		_playedCount++;
		if (PlayCount == 0 || _playedCount < PlayCount) {
			AnimFrame = 0f;
			return;
		}
		AnimFrame = EndFrame;
		_isPlaying = false;
		if (AnimationFinished != null) {
			AnimationFinished(this);
		}
		if (DestroyAtEnd) {
			Destroy(gameObject);
		}
	}
}
