using UnityEngine;

//技能特效：前置空洞
public class FX_Hole : MonoBehaviour
{
}
