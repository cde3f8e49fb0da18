/*
 * Opens a matchmaking overlay and animates a RawImage as a vertical sprite sheet by stepping its
 * uvRect. FrameCount is ceil(1/gap): a gap of 0.1 gives 10 frames at y = 0, 0.1 … 0.9, each shown
 * for 1/fps seconds. Closing clears isPlayer, which ends the loop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MatchOpponent : MonoBehaviour 
{
    public static MatchOpponent self;
	public GameObject Black_MatchOpp;
	public RawImage sprite;

	int FrameCount;
	bool isPlayer = false;

	public RectTransform Scrooll_ItemParent;
	public float CurCount;
	
	public float gap = 0.1f;
	public int fps = 30;
	int CurPos = -1;

	int ItemWidth = 140;
	public int MoveCount = 10;
	public int speed = 300;

    public void fn_Init()
    {
        self = this;
    }

    void Start ()
	{
        self = this;
		// FrameCount is computed once here, so a later change to gap keeps the old frame count.
		FrameCount = Mathf.CeilToInt(1/gap);

	}

	public void fn_OpenMatchOpp ()
	{
		Black_MatchOpp.SetActive(true);
		isPlayer = true;
		// Stopping by the same string name ends a loop left from an earlier open before a new one
		// starts.
		StopCoroutine("StartPlaySprite");
		StartCoroutine("StartPlaySprite");
	}


	public void fn_CloseMatchOpp ()
	{
		isPlayer = false;
		Black_MatchOpp.SetActive(false);
	}
	
	IEnumerator StartPlaySprite ()
	{
		CurPos = -1;
		while (isPlayer)
		{
			CurPos += 1;
			
			if (CurPos >= FrameCount)
			{
				CurPos = 0;
			}
			sprite.uvRect = new Rect(0,CurPos*gap,1,gap);
			
			yield return new WaitForSeconds(1f / fps);
		}
	}


	IEnumerator MoveList (int destValue)
	{
		float moveValue = 0;
		CurCount = 0;

		while ((int)CurCount < destValue)
		{
			moveValue += Time.deltaTime * speed;
			// Each time the distance covered passes ItemWidth (140), CurCount goes up by one and
			// the offset wraps, so the content shifts within one item width and snaps back.
			if (moveValue > ItemWidth)
			{
				moveValue -= ItemWidth;
				CurCount +=1;
			}
			
			Scrooll_ItemParent.anchoredPosition = new Vector2 (-moveValue , Scrooll_ItemParent.anchoredPosition.y);
			yield return null;
		}

		CurCount = destValue;
	}
}
