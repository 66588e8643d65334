/*
 * Lays out a vertical list of rows inside a parent viewport. GetChild reuses an existing child or
 * instantiates a Resources prefab; LoadData lets a callback fill rows and report their count and
 * total height, then hides leftovers and sizes the content; CalcSize recomputes the height from
 * the active children.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListControl : MonoBehaviour
{
    public float Spacing;

    public void HideChild()
    {
        for(int loop = 0; loop < this.gameObject.transform.childCount; loop++)
        {
            this.gameObject.transform.GetChild(loop).gameObject.SetActive(false);
        }
    }

    public Transform GetChild(int index, string prefab)
    {
        Transform node = null;

        // A new node is appended as the last child, so it ends up at the requested index only when
        // index equals the current child count.
        if(index >= this.gameObject.transform.childCount)
        {
            node = (Instantiate(Resources.Load(prefab)) as GameObject).transform;

            node.SetParent(this.gameObject.transform);

            node.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            node = this.gameObject.transform.GetChild(index);
        }

        return node;
    }

    public void LoadData(OnListLoad handle)
    {
        int size = 0;

        float height = 0;

        RectTransform rt = this.gameObject.GetComponent<RectTransform>();

        float orignal_height = this.gameObject.transform.parent.GetComponent<RectTransform>().sizeDelta.y;

        handle(ref size, ref height);

        // Adds one Spacing per row and keeps the viewport height as a minimum. Example: 5 rows
        // totalling 500 with spacing 10 in a 400-high parent give 550, and the y position becomes
        // (400 - 550) / 2 = -75.
        height += size * this.Spacing;

        for(int index = size; index < this.gameObject.transform.childCount; index++)
        {
            this.gameObject.transform.GetChild(index).gameObject.SetActive(false);
        }

        if(orignal_height > height)
        {
            height = orignal_height;
        }

        rt.sizeDelta = new Vector2(rt.sizeDelta.x, height);

        this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, (orignal_height - height) / 2.0f, this.gameObject.transform.localPosition.z);
    }

    /// <summary>
    /// Unlike LoadData it only resizes, leaving the position alone; inactive children add neither
    /// height nor spacing. Example: three active 100-high rows with spacing 10 give 330, raised to
    /// a 400-high parent's 400.
    /// </summary>
    public void CalcSize()
    {
        int size = 0;

        float height = 0;

        Transform node = null;

        RectTransform rt = this.GetComponent<RectTransform>();

        float orignal_height = this.gameObject.transform.parent.GetComponent<RectTransform>().sizeDelta.y;

        for(int index = 0; index < this.gameObject.transform.childCount; index++)
        {
            node = this.gameObject.transform.GetChild(index);

            if(node.gameObject.activeSelf)
            {
                size++;

                height += node.GetComponent<RectTransform>().sizeDelta.y;
            }
        }

        height += size * this.Spacing;

        if(orignal_height > height)
        {
            height = orignal_height;
        }

        rt.sizeDelta = new Vector2(rt.sizeDelta.x, height);
    }
}
