/*
 * Base class for the shop tabs. It gets the csGameManager singleton on Start and calls the virtual
 * Reload one frame later through a coroutine. Subclasses override Remove and Reload to clear and
 * refill their content, and they reach the owning page through ShopPage.
 */
using UnityEngine;
using System.Collections;

public class csShopTabBase : MonoBehaviour {

	protected csGameManager GM;

	[SerializeField] private csShopPage					_shopPage;
	public csShopPage ShopPage {
		get { return _shopPage; }
	}

	// Use this for initialization
	protected virtual void Start() {
		// Fetched only when not already set.
		if (GM == null)
		{
			GM = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		}
		StartCoroutine( DelayReload() );
	}
	
	private IEnumerator DelayReload() {
		// Reload waits until the next frame, so fields set just after the object is created, such
		// as through Init, are in place by then.
		yield return null;
		Reload ();
	}
	
	public virtual void Remove() {
	}
	
	public virtual void Reload() {
	}
}
