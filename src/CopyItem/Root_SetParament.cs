using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace CopyItem
{
	/// <summary>
	/// 列表基类: one copy of Ref_ItemCell per entry of DictList (or per column of Array2D_Base), row k at
	/// y = -k*height under Scrooll_ItemParent (the content), filled by fn_SetParament. Sits on the scroll view.
	/// </summary>
	public class Root_SetParament : MonoBehaviour
	{
		public RectTransform Scrooll_ItemParent;
		public GameObject Ref_ItemCell;
		public List<Dictionary<string, int>> DictList;

		protected KBEngine.Avatar AVATAR;
		protected JSonLoader jsonScript;
		protected GeneralResources ResScript;
		protected MainSound SoundScript;
		protected int CurStartPos;
		protected string[,] Array2D_Base;	//[字段, 行]
		int TopPos;

		public void fn_SetInitParament()
		{
			AVATAR = UI.inst.AVATAR;
			jsonScript = JSonLoader.self;
			ResScript = GeneralResources.self;
			SoundScript = MainSound.self;
			DictList = fn_Init_GetListData();
			fn_CopyItem();
		}

		// 没有自己数据的列表读 Resources/Lists/<类名>: 每行一条, 字段以逗号分隔
		public virtual List<Dictionary<string, int>> fn_Init_GetListData()
		{
			string[] rows = Resources.Load<TextAsset>("Lists/" + GetType().Name).text.Trim().Split('\n');
			Array2D_Base = new string[rows[0].Split(',').Length, rows.Length];
			for (int r = 0; r < rows.Length; r++)
			{
				string[] fields = rows[r].Trim().Split(',');
				for (int f = 0; f < fields.Length; f++)
					Array2D_Base[f, r] = fields[f];
			}
			return null;
		}

		public virtual void fn_SetParament(int i, RectTransform CurItem = null)
		{
		}

		public virtual void fn_PlaySound_SetParament()
		{
		}

		public virtual void fn_RefurbishShow()
		{
		}

		int fn_GetCount()
		{
			return DictList != null ? DictList.Count : Array2D_Base != null ? Array2D_Base.GetLength(1) : 0;
		}

		float fn_ItemHeight()
		{
			return Ref_ItemCell.GetComponent<RectTransform>().sizeDelta.y;
		}

		public RectTransform fn_GetItemRect(int i)
		{
			return Scrooll_ItemParent.GetChild(i).GetComponent<RectTransform>();
		}

		// 行数与数据同步: copies missing rows, drops surplus ones from the end, then refills all
		public void fn_CopyItem()
		{
			int Count = fn_GetCount();
			for (int k = Scrooll_ItemParent.childCount; k < Count; k++)
			{
				// Copied as an active root first, so the row's own Awake has run even when the list is hidden
				GameObject Item = Instantiate(Ref_ItemCell);
				Item.SetActive(true);
				Item.transform.SetParent(Scrooll_ItemParent, false);
				Item.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -k * fn_ItemHeight());
			}
			for (int k = Scrooll_ItemParent.childCount - 1; k >= Count; k--)
			{
				DestroyImmediate(Scrooll_ItemParent.GetChild(k).gameObject);
			}
			fn_ResetScroollSize();
			fn_RefurbishItems();
		}

		public void fn_AddItem()
		{
			fn_CopyItem();
		}

		public void fn_CheckRemoveOneItem()
		{
			fn_CopyItem();
		}

		public void fn_RefurbishItems()
		{
			int Count = Mathf.Min(fn_GetCount(), Scrooll_ItemParent.childCount);
			for (int k = 0; k < Count; k++)
			{
				fn_SetParament(k, fn_GetItemRect(k));
			}
		}

		protected void fn_ResetScroollSize()
		{
			Scrooll_ItemParent.sizeDelta = new Vector2(Scrooll_ItemParent.sizeDelta.x, Scrooll_ItemParent.childCount * fn_ItemHeight());
		}

		// 滚动回调(ScrollRect.onValueChanged): a new top row is refilled, with the list's sound
		public void fn_ScroollPos()
		{
			int Top = Mathf.Max(0, (int)(Scrooll_ItemParent.anchoredPosition.y / fn_ItemHeight()));
			if (Top == TopPos || Top >= Mathf.Min(fn_GetCount(), Scrooll_ItemParent.childCount))
				return;
			TopPos = Top;
			fn_PlaySound_SetParament();
			fn_SetParament(Top, fn_GetItemRect(Top));
		}

		public void fn_SetScrollEnabled(bool enable)
		{
			GetComponent<ScrollRect>().enabled = enable;
		}

		// Row pos to the top of the view, clamped so the list never scrolls past its end
		public void fn_GotoListPos(int pos, bool move)
		{
			float MaxPos = Mathf.Max(0, Scrooll_ItemParent.sizeDelta.y - GetComponent<RectTransform>().sizeDelta.y);
			float DestPos = Mathf.Clamp(pos * fn_ItemHeight(), 0, MaxPos);
			StopAllCoroutines();
			if (move && gameObject.activeInHierarchy)
				StartCoroutine(IE_MoveTo(DestPos));
			else
				Scrooll_ItemParent.anchoredPosition = new Vector2(Scrooll_ItemParent.anchoredPosition.x, DestPos);
		}

		IEnumerator IE_MoveTo(float DestPos)
		{
			while (Scrooll_ItemParent.anchoredPosition.y != DestPos)
			{
				Scrooll_ItemParent.anchoredPosition = new Vector2(Scrooll_ItemParent.anchoredPosition.x, Mathf.MoveTowards(Scrooll_ItemParent.anchoredPosition.y, DestPos, Time.deltaTime * 1300f));
				fn_ScroollPos();
				yield return null;
			}
		}

		protected void fn_SetNum(Text NumText, int Num)
		{
			NumText.text = Num.ToString("000");
		}
	}
}
