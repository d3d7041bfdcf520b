/*
 * Reads scene swap data on wake to pick the shop's starting tab. Start and Update only call the
 * base class.
 */
using UnityEngine;

public class csShop : csSceneBase
{
	public enum ShopPageTab
	{
		Gem,
		Item,
		ItemDetail,
        ItemPackage,
	}

	private ShopPageTab _initTab;
	private csSceneSwapData _swapData;
	protected override void Awake() {
		base.Awake();

		_swapData = GM.CheckSwapData<csSceneSwapData>();
        if(_swapData != null) {
            // SceneInitType is cast by value, so 1 selects Item. Without swap data the tab stays
            // Gem.
            _initTab = (ShopPageTab)_swapData.SceneInitType;
        }
    }

    protected override void Start() {
        base.Start();
    }

    protected override void Update() {
        base.Update();
    }
}
