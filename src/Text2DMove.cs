/*
 * Spawns floating numbers: each call clones TextSample under this object at a screen position,
 * sets its sign, colour and size, and starts a coroutine. That coroutine lifts the number by
 * MoveHeight and fades it over showTime, then destroys the clone.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

//飘动数字-----------------------------
public class Text2DMove : MonoBehaviour
{
	public enum NumberColor
	{
		White,
		Red_Normal
	}
	/// <summary>
	/// Ordered as NumberColor, since the enum value is the index.
	/// </summary>
	public Color[] NumColors = { Color.white, Color.red };
	public Text TextSample;
	public float MoveHeight = 60f;

	/// <summary>
	/// 在pos处显示数字，向上飘动并淡出；fontSize为-1时用样本字号
	/// </summary>
	public void fn_NumTextShow(Vector3 pos, Vector2 offset, NumberColor numColor, int num, int fontSize = -1, float showTime = 1f, string extText = "")
	{
		Text text = Instantiate(TextSample);
		text.transform.SetParent(transform, false);
		text.transform.position = pos;
		RectTransform rect = text.GetComponent<RectTransform>();
		rect.anchoredPosition += offset;
		// Only positive numbers get a "+": 20 shows "+20", -35 shows "-35", and 0 shows "0".
		text.text = (num > 0 ? "+" : string.Empty) + num + extText;
		text.color = NumColors[(int)numColor];
		// Any fontSize of 0 or below keeps the sample's size.
		if (fontSize > 0)
			text.fontSize = fontSize;
		text.gameObject.SetActive(true);
		StartCoroutine(IE_TextMove(text, rect, showTime));
	}

	IEnumerator IE_TextMove(Text text, RectTransform rect, float showTime)
	{
		Vector2 orgPos = rect.anchoredPosition;
		Color orgColor = text.color;
		float delay = 0;
		while (delay < 1)
		{
			// delay goes from 0 to 1 over showTime seconds; clamping stops the last step from
			// overshooting the height.
			delay = Mathf.Clamp01(delay + Time.deltaTime / showTime);
			rect.anchoredPosition = orgPos + Vector2.up * MoveHeight * delay;
			// Alpha falls as 1-delay², so the number stays clear early and fades fast at the end.
			text.color = new Color(orgColor.r, orgColor.g, orgColor.b, 1 - delay * delay);
			yield return null;
		}
		Destroy(text.gameObject);
	}
}
