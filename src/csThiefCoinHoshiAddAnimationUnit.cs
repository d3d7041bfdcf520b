/*
 * One animation unit: Play starts its Animation and every particle system and sets IsPlaying.
 * evAniFinished clears IsPlaying and stops the particles. evAniStarGoal forwards to evNeedKira
 * subscribers.
 */
using UnityEngine;

public class csThiefCoinHoshiAddAnimationUnit : MonoBehaviour 
{
	[SerializeField]
	private Animation _anim;

	[SerializeField]
	private ParticleSystem[] _particles;

	private bool _isPlaying;
	public bool IsPlaying {
		get {
			return _isPlaying;
		}
	}

	public void Play(){
		_isPlaying = true;
		_anim.Play();
		foreach(ParticleSystem particle in _particles){
			particle.Play();
		}
	}
	
	public delegate void NeedKirakira();
	public event NeedKirakira evNeedKira;
	public void evAniStarGoal(){
		if(evNeedKira != null){
			evNeedKira();
		}
	}
	public void evAniFinished(){
		_isPlaying = false;
		foreach(ParticleSystem particle in _particles){
			particle.Stop();
		}
	}
}
