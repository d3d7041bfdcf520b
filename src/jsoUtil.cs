using System;

/// <summary>
/// Reads server replies. A reply is {"res_code": 0, "res_message": "...", "res_data": {...}}; a read
/// follows a path of field names and array indices, e.g. (jso, "res_data", "list", i, "name"). A field
/// that is missing reads as "" or 0, and numbers and numeric strings read either way.
/// </summary>
public static class jsoUtil
{
	/// <summary>
	/// True when the reply's res_code is 0, the only code that means success.
	/// </summary>
	public static bool jsoResultCheck(JSONObject jso)
	{
		JSONObject code = find(jso, new object[] { "res_code" });
		int value;
		return code != null && int.TryParse(code.str, out value) && value == 0;
	}

	public static string jsoStringRead(JSONObject jso, params object[] path)
	{
		JSONObject node = find(jso, path);
		return node == null ? string.Empty : node.str;
	}

	public static int jsoIntRead(JSONObject jso, params object[] path)
	{
		return csAssistFunc.ToInt(jsoStringRead(jso, path));
	}

	public static byte jsoByteRead(JSONObject jso, params object[] path)
	{
		return csAssistFunc.ToByte(jsoStringRead(jso, path));
	}

	public static float jsoFloatRead(JSONObject jso, params object[] path)
	{
		return csAssistFunc.ToFloat(jsoStringRead(jso, path));
	}

	// A string step is a field name, any other step an array index.
	private static JSONObject find(JSONObject jso, object[] path)
	{
		JSONObject node = jso;
		for (int i = 0; i < path.Length && node != null; i++) {
			string key = path[i] as string;
			node = key != null ? node[key] : node[Convert.ToInt32(path[i])];
		}
		return node;
	}
}
