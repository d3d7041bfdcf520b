/*
 * Holds one tutorial master record: an index, an id, a scene, a trigger type with its detail text,
 * and a flow mode. It is built either from explicit values or from a string dictionary whose
 * missing keys fall back to defaults, and both paths go through Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class csTutorialMasterInfo {
	public enum StartType{
		Prefab,Scene,Button,Select,Popup,Doubt,
		FinishTutorial,TutorialId,Item,Option,ScenarioActionId,ScenarioPage,ScenarioEnd,Network,
		HPZero, MapFirstTime, SelectDoubts, ReinvestigationZero, ThiefFirstClear,
		ThiefFirstSSList, SelectTrueDoubts, Story, UseCoin, Count
	}
	public enum FlowType{
		Pause,Continue,Stop
	}
	private int _idx;
	private string _tutorialMasterId;
	private string _scene;
	private StartType _startType;
	private string _typeDetail;
	private FlowType _flow;
	public csTutorialMasterInfo( int idx, string tutorialMasterId, string scene, StartType startType, string typeDetail, FlowType flow ){
		this.Init( idx, tutorialMasterId, scene, startType, typeDetail, flow );
	}
	public csTutorialMasterInfo( Dictionary<string, string> dic ){
		// A null or empty dictionary returns before Init and leaves every field at its type
		// default (idx 0, strings null, Prefab, Pause).
		if( dic == null || dic.Count == 0 ){
			return;
		}
		int idx = 0;
		string tutorialMasterId = System.String.Empty;
		string scene = System.String.Empty;
		StartType startTutorialType = StartType.Prefab;
		string typeDetail = System.String.Empty;
		// Defaults used when a key is absent; flow defaults to Stop here, unlike the Pause type
		// default.
		FlowType flow = FlowType.Stop;
		if( dic.ContainsKey("idx") ){
			idx = csAssistFunc.ToInt( dic["idx"] );
		}
		if( dic.ContainsKey("tutorial_master_id") ){
			tutorialMasterId = dic["tutorial_master_id"];
		}
		if( dic.ContainsKey("scene") ){
			scene = dic["scene"];
		}
		if( dic.ContainsKey("start_type") ){
			// Matched by exact name against the members before Count; an unknown name leaves
			// Count, so "popup" does not match Popup.
			startTutorialType = StartType.Count;
			string startTutorialTypeStr = dic["start_type"];
			for( int i = 0; i < (int)StartType.Count; i++ ){
				StartType aType = (StartType)i;
				if( startTutorialTypeStr.Equals( aType.ToString() ) ){
					startTutorialType = aType;
					break;
				}
			}
		}
		if( dic.ContainsKey("type_detail") ){
			typeDetail = dic["type_detail"];
		}
		if( dic.ContainsKey("flow") ){
			// Unlike start_type, flow uses Enum.Parse, which throws on an unrecognised name.
			flow = (FlowType)System.Enum.Parse( typeof(FlowType), dic["flow"] );
		}
		this.Init( idx, tutorialMasterId, scene, startTutorialType, typeDetail, flow );
	}
	public int Idx { get{ return this._idx; } }
	public string TutorialMasterId { get{ return this._tutorialMasterId; } }
	public string Scene { get{ return this._scene; } }
	public StartType StartTutorialType { get{ return this._startType; } }
	public string TypeDetail { get{ return this._typeDetail; } }
	public FlowType Flow { get{ return this._flow; } }
	/**
	 * データ挿入処理.
	 */
	public void Init( int idx, string tutorialMasterId, string scene, StartType startType, string typeDetail, FlowType flow ) {
		this._idx = idx;
		this._tutorialMasterId = tutorialMasterId;
		this._scene = scene;
		this._startType = startType;
		this._typeDetail = typeDetail;
		this._flow = flow;
	}
}
