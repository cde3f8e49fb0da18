/*
 * Tags a bet button with its list row and whether it is the attacker side.
 */
using UnityEngine;

public class P_ButtonIndex : MonoBehaviour 
{
	public int ItemIndex = 0;
	public bool Att_Def = false;
	public bool isWiner = false;
}
