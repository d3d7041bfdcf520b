/*
 * Drives the particles of a light-orb effect through its ev-prefixed methods. evStartBurstStar
 * plays the burst particle system and evRemoveParticle stops the main particle from looping.
 * evFinishAnimation notifies evLightOrbAnimationEnd and then destroys this GameObject.
 */
using UnityEngine;

public class csDoubtLightOrbAnimation : MonoBehaviour
{
	[SerializeField] private   Animation      _animation       = null;
	[SerializeField] private   GameObject     _objParticle     = null;
	[SerializeField] private   GameObject     _objBurstStart   = null;
	
	public	delegate void   LightOrbAnimationEnd();
	public	event           LightOrbAnimationEnd   evLightOrbAnimationEnd;

	public	Animation Anim { get { return _animation; } }

	public	void	evStartAnimation()
	{
		MyDebug.Log( "evStartAnimation" );
	}

	public	void	evStartBurstStar()
	{
		if ( _objBurstStart != null )
		{
			ParticleSystem particleSys = _objBurstStart.GetComponent< ParticleSystem >();
			particleSys.Play();
		}
	}
	
	public	void	evRemoveParticle()
	{
		if ( _objParticle != null )
		{
			ParticleSystem particleSys = _objParticle.GetComponent< ParticleSystem >();
			// With loop off, the system finishes its current cycle instead of repeating.
			particleSys.loop = false;
		}
	}

	public	void	evFinishAnimation()
	{
		MyDebug.Log( "evFinishAnimation" );
		if ( evLightOrbAnimationEnd != null )
		{
			evLightOrbAnimationEnd();
		}
		// Destruction comes after the event, so subscribers run before this object is destroyed.
		GameObject.Destroy( this.gameObject );
	}
}
