/*
 * Sizes Panel once at startup so it matches the aspect ratio of the Canvas's CanvasScaler
 * reference resolution inside the Canvas's current size, then centres it. Start reads both sizes,
 * branches on whether the reference is portrait or landscape, and writes the panel size; later
 * canvas resizes are not followed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdaptControl : MonoBehaviour
{
    public GameObject Panel;

	void Start ()
    {
        GameObject cs_obj = GameObject.Find("Canvas");
        Vector2 v_adapt = cs_obj.GetComponent<CanvasScaler>().referenceResolution;
        Vector2 v_sizeadt = cs_obj.GetComponent<RectTransform>().sizeDelta;
        // Portrait reference: compare height/width ratios. Example: reference 720x1280 (1.78) on a
        // 1200x1600 canvas (1.33) takes the else branch, giving width 720/1280*1600 = 900 and
        // height 1600, while a 1000x2000 canvas (2.0) keeps the full canvas size.
        if(v_adapt.x < v_adapt.y)
        {
            if((v_adapt.y / v_adapt.x) < (v_sizeadt.y / v_sizeadt.x))
            {
                float panel_height = v_sizeadt.y;
                Panel.GetComponent<RectTransform>().sizeDelta =new  Vector2(v_sizeadt.x, panel_height);
                Panel.transform.localPosition = new Vector3(0, 0, 0);
                Debug.Log(v_sizeadt.x + "~~~~" + panel_height);
            }
            else
            {
                float panel_width = v_adapt.x / v_adapt.y * v_sizeadt.y;
                Panel.GetComponent<RectTransform>().sizeDelta = new Vector2(panel_width,v_sizeadt.y);
                Panel.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
        else
        {
            // Landscape reference mirrors the portrait case on width/height ratios, reducing
            // height instead of width.
            if((v_adapt.x/ v_adapt.y)<(v_sizeadt.x/v_sizeadt.y))
            {
                float panel_width = v_sizeadt.x;
                Panel.GetComponent<RectTransform>().sizeDelta = new Vector2(panel_width, v_sizeadt.y);
                Panel.transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                float panel_height = (v_adapt.y / v_adapt.x) * v_sizeadt.x;
                Panel.GetComponent<RectTransform>().sizeDelta = new Vector2(v_sizeadt.x, panel_height);
                Panel.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
    }
}
