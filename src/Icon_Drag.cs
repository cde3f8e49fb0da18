using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 拖动图标: a soldier or item icon is dragged from its list row onto a slot of the hero HeroConfig has
/// opened, or out of that hero's slot (Soldiers_Bottom child, Equip/Equip_Icon) to take it off; a hero's
/// icon is dragged from its row onto the portrait (HeroPortrait_Parent) to make it the main hero.
/// PickableOn is false on an empty slot and while a slot waits for the server's reply.
/// </summary>
public class Icon_Drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public bool PickableOn = true;
	RectTransform DragIcon;
	bool FromHero;
	bool isSoldier;
	bool isHeroIcon;
	int PickID;

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (!PickableOn)
			return;
		FromHero = transform.parent.name == "Soldiers_Bottom" || name == "Equip_Icon";
		CopyItem.Root_SetParament List = FromHero ? null : GetComponentInParent<CopyItem.Root_SetParament>();
		isSoldier = FromHero ? transform.parent.name == "Soldiers_Bottom" : List is Soldier_SetParament;
		isHeroIcon = List is Hero_SetParament;
		if (!FromHero)
		{
			PickID = GetComponentInParent<Item_Parament>().ItemID;
			if (isSoldier)
				HeroConfig.self.fn_ShowSoldierSlotLight(true, PickID);
			else if (!isHeroIcon)
				HeroConfig.self.fn_ShowEquipLight(true, PickID);
		}
		// The copy follows the pointer; it lets the pointer through to the slot below it
		DragIcon = Instantiate(GetComponent<RectTransform>(), HeroConfig.self.transform);
		DragIcon.gameObject.AddComponent<CanvasGroup>().blocksRaycasts = false;
		DragIcon.position = eventData.position;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (DragIcon)
			DragIcon.position = eventData.position;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!DragIcon)
			return;
		Destroy(DragIcon.gameObject);
		DragIcon = null;
		if (isSoldier)
			HeroConfig.self.fn_ShowSoldierSlotLight(false);
		else if (!isHeroIcon)
			HeroConfig.self.fn_ShowEquipLight(false);

		GameObject Hit = eventData.pointerCurrentRaycast.gameObject;
		Transform Target = Hit ? Hit.transform : null;
		if (isHeroIcon)
		{
			if (Target && Target.IsChildOf(Hero_SetParament.self.HeroPortrait_Parent))
				Hero_SetParament.self.fn_reqChangeHero(PickID);
			return;
		}
		int HeroID = HeroConfig.self.CurHeroID;
		RectTransform HeroRect = HeroConfig.self.CurRectItem;
		bool OnHero = Target && Target.IsChildOf(HeroRect);

		// 拖出栏位 = 卸下
		if (FromHero)
		{
			if (OnHero)
				return;
			PickableOn = false;
			if (isSoldier)
				Hero_SetParament.self.fn_reqSetSoldier(HeroID, transform.GetSiblingIndex() + 1, 0);
			else
				Hero_SetParament.self.fn_reqSetEquip(HeroID, 0);
			return;
		}
		if (!OnHero)
			return;
		if (isSoldier)
		{
			Transform Slots = HeroRect.Find("Soldiers_Bottom");
			while (Target.parent != Slots && Target != HeroRect)
				Target = Target.parent;
			if (Target == HeroRect)
				return;
			Target.GetComponent<Icon_Drag>().PickableOn = false;
			Hero_SetParament.self.fn_reqSetSoldier(HeroID, Target.GetSiblingIndex() + 1, PickID);
		}
		else if (Target.IsChildOf(HeroRect.Find("Equip")))
		{
			HeroRect.Find("Equip/Equip_Icon").GetComponent<Icon_Drag>().PickableOn = false;
			Hero_SetParament.self.fn_reqSetEquip(HeroID, PickID);
		}
	}
}
