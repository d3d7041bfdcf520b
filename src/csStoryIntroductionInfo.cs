/*
 * Read-only record of one story introduction entry: an index, a scenario master ID, two character
 * numbers and text content, all set once by the constructor and returned unchanged by the getters.
 */
using UnityEngine;

public class csStoryIntroductionInfo {

	private	int		_idx;
	private	string	_sceMasterId;
	private	int		_uCharNo;
	private	int		_uCharNo2;
	private	string	_content;
	
	public csStoryIntroductionInfo(int idx, string sceMasterId, int uCharNo, int uCharNo2, string content) {
		_idx = idx;
		_sceMasterId = sceMasterId;
		_uCharNo = uCharNo;
		_uCharNo2 = uCharNo2;
		_content = content;
	}
	
	public int Idx {
		get{ return _idx; }
	}
	
	public string SceMasterId {
		get{ return _sceMasterId; }
	}
	
	public int UCharNo {
		get{ return _uCharNo; }
	}
	
	public int UCharNo2 {
		get{ return _uCharNo2; }
	}
	
	public string Content {
		get{ return _content; }
	}
	
}
