/*
 * Holds a payload and one click callback set by InitBtn. btnClick hands this component to that
 * callback, when set, so the handler can read nData.
 */
using UnityEngine;
using UnityEngine.UI;
public class ToggleBtn : MonoBehaviour
{
    public delegate void ClickEvents(ToggleBtn nItemBtn);
    public event ClickEvents clickEvents;
    public object nData;
    public void InitBtn(ClickEvents nClickEvents, object toggleData)
    {
        clickEvents = nClickEvents;
        nData = toggleData;
    }
    public void btnClick()
    {
        if(clickEvents != null)
        {
            clickEvents(this);
        }
    }
}
