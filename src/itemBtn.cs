/*
 * Button wrapper holding one click handler and a data payload; btnClick passes the button itself
 * to the handler, and InitBtn replaces any earlier handler rather than adding one.
 */
using UnityEngine;
using UnityEngine.UI;

public class itemBtn : MonoBehaviour
{
	public object nData = "";
	public delegate void ClickEvents(itemBtn nItemBtn);
	public event ClickEvents clickEvents;

	public void InitBtn(ClickEvents nClickEvents, object idData)
	{
		this.clickEvents = nClickEvents;
		this.nData = idData;
	}

	public void btnClick()
	{
		if(clickEvents != null)
		{
			clickEvents(this);
		}
	}
}
