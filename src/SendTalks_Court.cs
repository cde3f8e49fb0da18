/*
 * Adds nothing; all of its behaviour comes from SendTalks_Root.
 */
using UnityEngine;
using UnityEngine.UI;

public class SendTalks_Court : SendTalks_Root
{

}
