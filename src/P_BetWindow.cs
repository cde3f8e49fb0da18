using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 投注下注窗口
/// </summary>
public class P_BetWindow : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
