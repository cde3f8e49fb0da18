/*
 * Shows the player's info panel after a press held longer than 0.3 s and hides it on release; on a
 * side that is not player 1 with an avatar, a press also toggles block text on both avatars.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.ProceduralImage;

public class ShowHeroInfo : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	private float DownTime;
	private bool MouseDown;
	public PlayerScript playerScript;
	public int ShowPosY = -120;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		this.DownTime = Time.time;
		this.MouseDown = true;
		
		if (!playerScript.fn_isPlayer1() && playerScript.AVATAR != null)
		{
			playerScript.AVATAR.fn_BlockText_OnOff();
			playerScript.oppScript.AVATAR.fn_BlockText_OnOff();
		}
	}
	
		public void OnPointerUp(PointerEventData eventData)
	{
		playerScript.InfoShow_Player.gameObject.SetActive(false);
		MouseDown = false;
	}
	
	// Update is called once per frame
	void Update ()
	{	
		// Checked only while the press is held and the panel is hidden, so the panel is placed
		// once per press.
		if (this.MouseDown && !playerScript.InfoShow_Player.gameObject.activeSelf)
			if (Time.time - this.DownTime > 0.3f)
			{
				RectTransform Panel = playerScript.InfoShow_Player.GetComponent<RectTransform>();
				playerScript.InfoShow_Player.gameObject.SetActive(true);
				Panel.anchoredPosition = new Vector2(Panel.anchoredPosition.x, this.ShowPosY);
			}
	}
}
