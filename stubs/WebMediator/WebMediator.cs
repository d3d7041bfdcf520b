// Stand-in for WebMediator, the plugin that shows a native web view over the game.
// Written for this project from its caller in src (csWebView.cs): it keeps the URL, the margins and
// the visibility; hiding the view calls the close event that was set. Nothing is drawn.
using UnityEngine;

public static class WebMediator
{
	static string _callbackObjectName;
	static string _callbackMethodName;
	static string _url;
	static int _left, _top, _right, _bottom;
	static bool _isVisible;
	static GameObject _closeTarget;
	static string _closeMethod;

	public static void Install(string gameObjectName, string methodName) {
		_callbackObjectName = gameObjectName;
		_callbackMethodName = methodName;
	}

	public static void LoadUrl(string url) {
		_url = url;
	}

	public static void SetMargin(int left, int top, int right, int bottom) {
		_left = left;
		_top = top;
		_right = right;
		_bottom = bottom;
	}

	public static void Show() {
		_isVisible = true;
	}

	public static void Hide() {
		if (!_isVisible) {
			return;
		}
		_isVisible = false;
		if (_closeTarget != null && !string.IsNullOrEmpty(_closeMethod)) {
			_closeTarget.SendMessage(_closeMethod, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static void setWebCloseEvent(GameObject target, string method) {
		_closeTarget = target;
		_closeMethod = method;
	}
}
