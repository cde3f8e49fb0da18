/*
 * Forwards a click on a hero item to ZJ_ShareScript, opening info for the stored HeroId, which
 * Book1_Heros sets to the list position.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public  class ClickHeroIcon : MonoBehaviour , IPointerClickHandler
{
    public int HeroId;
    public ZJ_ShareScript ZhuJianScript;


	void Start () {
	
	}
	

    public void OnPointerClick(PointerEventData eventData)
    {
        ZhuJianScript.pb_OpenHeroInfo(HeroId);
    }
	
}
