/*
 * A battlefield grid cell that forwards drag and click input to the PlayerScript that owns it.
 * Drag callbacks pass the pointer offset from the press point, so the player script can judge the
 * drag's direction and length. fn_ChangeDisplayState recolours the cell to mark it selectable or
 * selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//战场格子：拖动与点击交给所属玩家-----------------------------
public class BlockScript : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
	public enum DisplayState
	{
		NORMAL,
		HIGHLIGHT,      //可选
		SELFSELECT      //已选中
	}
	/// <summary>
	/// Ordered as DisplayState, since the enum value is the index.
	/// </summary>
	static readonly Color[] StateColors = { Color.white, Color.yellow, Color.green };

	[HideInInspector]
	public PlayerScript playerScript;   //格子所属玩家
	[HideInInspector]
	public SoldierScript soldierScript;
	public DisplayState displayState;
	public int Coord_X;
	public int Coord_Y;
	public int AreaID;      //0:战场  1:大营

	public void fn_ChangeDisplayState(DisplayState state)
	{
		displayState = state;
		// Reading .material gives this renderer its own copy, so only this block changes colour.
		GetComponent<MeshRenderer>().material.SetColor("_MainColor", StateColors[(int)state]);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		playerScript.fn_PickDown(this);
	}

	public void OnDrag(PointerEventData eventData)
	{
		// The offset is in screen pixels from where the press began, not from the last frame.
		playerScript.fn_PickDrag(this, eventData.position - eventData.pressPosition);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		playerScript.fn_PickUp(this, eventData.position - eventData.pressPosition);
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		playerScript.fn_PickClick(this);
	}
}
