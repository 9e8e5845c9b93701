/*
 * Adds extension methods that turn hashtables and string dictionaries into JSON and parse JSON
 * back, all delegated to MiniJSON.
 */
using System.Collections;
using System.Collections.Generic;

public static class MiniJsonExtensions {
	public static string toJson(this Hashtable obj) {
		return MiniJSON.jsonEncode(obj);
	}
	public static string toJson(this Dictionary<string,string> obj) {
		return MiniJSON.jsonEncode(obj);
	}
	/// <summary>
	/// The untyped result must be cast by callers to the decoded shape.
	/// </summary>
	public static object fromJson(this string json) {
		return MiniJSON.jsonDecode(json);
	}
}
