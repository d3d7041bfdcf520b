/*
 * Picks a mission page by the swap data's init type. KaitouType1 or KaitouType2 loads the prefab
 * of that name from the Mission folder under the main root; None or any other value loads nothing.
 */
using UnityEngine;

public class csMission : csSceneBase {
		private const string kMISSION_FOLDERNAME = "Mission";
		
		public enum InitType {
				None = 0 ,
				KaitouType1 = 1 ,
				KaitouType2 = 2 ,
		}
		
		protected override void Awake() {
				base.Awake();
				
				csMissionKaitouSwapData swapData = GM.CheckSwapData<csMissionKaitouSwapData>();
				csMission.InitType type = (csMission.InitType)swapData.SceneInitType;
				switch( type ) {
						case csMission.InitType.KaitouType1:
								getPageComponent<csMissionKaitouType1>( type );
								break;
						case csMission.InitType.KaitouType2:
								getPageComponent<csMissionKaitouType2>( type );
								break;
				}
		}
		
		private T getPageComponent<T>( csMission.InitType type ) where T : Component {
				// type.ToString() yields the enum member name, so the prefab must be named exactly
				// like it, e.g. KaitouType2.
				T page = csAssistFunc.LoadTargetProjectPrefab<T>( C.MAINROOT() , kMISSION_FOLDERNAME , type.ToString() );
				return page;
		}
}
