/*
 * Keeps a payload and one callback, both set by InitSlider. DragClick passes this component to
 * that callback if one is set.
 */
using UnityEngine;
public class ItemSlider : MonoBehaviour
{
    public delegate void DragEvents(ItemSlider nItemSlider);
    public event DragEvents dragEvents;
    public object nData = "";
    public void InitSlider(DragEvents nDragEvents, object idData)
    {
        dragEvents = nDragEvents;
        nData = idData;
    }
    public void DragClick()
    {
        if(dragEvents != null)
        {
            dragEvents(this);
        }
    }
}
