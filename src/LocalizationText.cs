/*
 * Keeps a Text showing the concatenated translation of its Keys and redraws it on each language
 * switch while enabled. Setting text directly empties Keys, so later switches leave that string
 * alone.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 放在Text旁: 按文字键显示, 切换语言时重新翻译.
/// </summary>
public class LocalizationText : MonoBehaviour
{
	public string[] Keys = new string[0];

	public string KeyString { set { fn_SetExtText(value); } }

	//直接给出的文字不再翻译
	public string text
	{
		set
		{
			Keys = new string[0];
			GetComponent<Text>().text = value;
		}
	}

	public void fn_SetExtText(params string[] keys)
	{
		Keys = keys;
		OnLocalize();
	}

	void OnLocalize()
	{
		// With no keys, the current text is kept as it is.
		if (Keys.Length == 0)
			return;
		string str = string.Empty;
		foreach (string key in Keys)
		{
			// Null or empty keys are skipped, and a key with no translation is added unchanged.
			if (!string.IsNullOrEmpty(key))
				str += Localization.Get(key);
		}
		GetComponent<Text>().text = str;
	}

	void OnEnable()
	{
		LocalizationManager.OnLocalize += OnLocalize;
		// Redrawing on enable catches any language switch that happened while disabled.
		OnLocalize();
	}

	void OnDisable()
	{
		LocalizationManager.OnLocalize -= OnLocalize;
	}
}
