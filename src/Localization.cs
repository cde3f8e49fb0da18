/*
 * Looks up display text in a dictionary that is loaded lazily from the current language's file.
 * SwitchLanguage drops the dictionary so the next Get reloads it, then fires
 * LocalizationManager.OnLocalize so that listeners redraw. A key with no entry is returned
 * unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 多语言文字: Resources/Localization/<language>.json, 键 -> 文字; 没有的键原样返回.
/// </summary>
public static class Localization
{
	public static string language = "cn";
	static Dictionary<string, string> dict;

	public static string Get(string key)
	{
		if (dict == null)
			dict = JsonMapper.ToObject<Dictionary<string, string>>(Resources.Load<TextAsset>("Localization/" + language).text);
		string str;
		return dict.TryGetValue(key, out str) ? str : key;
	}

	public static void SwitchLanguage(string name)
	{
		language = name;
		dict = null;
		if (LocalizationManager.OnLocalize != null)
			LocalizationManager.OnLocalize();
	}
}
