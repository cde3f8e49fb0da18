/*
 * Loads every JsonData field from Resources/Datas, using the field's own name as the file name,
 * and then answers lookups by id or by a column's value. fn_Init must run before any lookup, since
 * every table is null until then.
 */
using UnityEngine;
using System.Reflection;
using LitJson;

/// <summary>
/// 配置表: 每张表是 Resources/Datas/<字段名>.json, 以id字符串为键的对象.
/// </summary>
public class JSonLoader : MonoBehaviour
{
	public static JSonLoader self;
	public JsonData BaseSetting, Book3_BaseList, Book4_HeroStrList, Book5_SoldierStrList, ChargeList, CountryIntroduce;
	public JsonData HeroAbilityList, HeroEquipList, HeroLevelList, HeroSkillList, HeroSoldierList;
	public JsonData IllusoryJson, MatchRegulation, Quest, RankLevel, TutorialLevelJson;
	JsonData LocalConfigure;

	void Awake()
	{
		self = this;
	}

	public void fn_Init()
	{
		// NonPublic is included so the private LocalConfigure is filled too. Each field needs its
		// own TextAsset, and a missing one makes .text throw.
		foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (field.FieldType == typeof(JsonData))
				field.SetValue(this, JsonMapper.ToObject(Resources.Load<TextAsset>("Datas/" + field.Name).text));
		}
	}

	public JsonData GetTableRow(JsonData table, int id)
	{
		// Ids are looked up as strings: id 12 reads the key "12".
		return table[id.ToString()];
	}

	public JsonData GetTableInfo(JsonData table, int id, string col)
	{
		return table[id.ToString()][col];
	}

	//第一条col值为val的行, 没有则null
	public JsonData GetTableRow_ByValue(JsonData table, string col, string val)
	{
		for (int i = 0; i < table.Count; i++)
		{
			// Values are compared as text, so on duplicates the first row in table order wins.
			if (table[i][col].ToString() == val)
				return table[i];
		}
		return null;
	}

	public int GetLocalConfigure(string key)
	{
		// The cast needs the stored value to be a JSON integer.
		return (int)LocalConfigure[key];
	}
}
