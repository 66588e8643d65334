/*
 * On Awake, scales the map so its 2560x1440 reference fills the canvas height minus 330, and sizes
 * the scroll content to match.
 */
using UnityEngine;

public class MapFitControy : MonoBehaviour
{
    Vector2 consultV = new Vector2(2560,1440);
    float offect = 330;
    public Transform mapPanel;
    public Transform nScroll;
    public Transform nContent;
    void Awake()
    {
        var rec = GetComponent<RectTransform>();
        Vector2 canvadV = rec.sizeDelta;
        float juedui = canvadV.y - offect;

        // Example: a canvas height of 1050 gives (1050-330)/1440 = 0.5, so the content becomes
        // 1280x720 and the scroll view 1080x720.
        float bili = juedui / consultV.y;

        float yScale = bili;
        float xScale = bili;

        mapPanel.GetComponent<RectTransform>().localScale = new Vector2(xScale, yScale);
        nContent.GetComponent<RectTransform>().sizeDelta = new Vector2(consultV.x * bili, consultV.y * bili);

        nScroll.GetComponent<RectTransform>().sizeDelta = new Vector2(1080, consultV.y * bili);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
