/*
 * Stretches Image_Up's height to fill the vertical gap between two other rects at start, and
 * restores a fixed height on disable.
 */
using UnityEngine;

public class AlineGuideFrame : MonoBehaviour {
    public RectTransform Image_Center;
    public RectTransform Image_Center2;
    public RectTransform Image_Up;

    void Start()
    {
        fn_Aline();
    }
    void OnDisable()
    {
        Image_Up.sizeDelta = new Vector2(Image_Up.sizeDelta.x, 1500);
    }
    
    void fn_Aline()
    {
        Image_Up.sizeDelta = new Vector2(Image_Up.sizeDelta.x, Image_Center2.offsetMin.y-Image_Center.offsetMax.y);
    }
}
