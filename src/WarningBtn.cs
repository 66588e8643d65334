/*
 * Warning button that starts hidden. InitBtn shows it and starts a pulse that scales animaObj to
 * half size and back, 0.5 s each way, restarting from the second tween's completion until EndAnima
 * kills the tweens and hides the button. ClickBtn opens a tip showing School.ExpectFee() with a
 * unit.
 */
using UnityEngine;
using DG.Tweening;

public class WarningBtn : MonoBehaviour
{
	public Transform animaObj;

	private string animaID = "WarningBtn";

	private bool isStar = false;

	void Awake()
	{
		this.gameObject.SetActive(false);
	}

	public void InitBtn()
	{
		if(!this.gameObject.activeSelf)
		{
			isStar = true;
			this.gameObject.SetActive(true);
			StarAnima();
		}
	}

	public void ClickBtn()
	{
		long fee = StageManager.Instance.School.ExpectFee();
		string title = DescribeTool.GetShowDesc("MoneyWarnTitle");
		string content = string.Format(DescribeTool.GetShowDesc("MoneyWarnDesc"), DescribeTool.ValueAddUnit(fee));
		TipsPanel.nInstace.ShowOnePanel(title, content);
	}

	public void StarAnima()
	{
		if(!isStar)
		{
			return;
		}
		// The tween id is a fixed string shared by every instance, so Kill here or in EndAnima
		// stops the pulse on all WarningBtn objects.
		DOTween.Kill(animaID);
		Tween tween = animaObj.DOScale(new Vector3(0.5f, 0.5f, 1f), 0.5f);
		tween.SetId(animaID);
		tween.onComplete = delegate(){
			Tween t = animaObj.DOScale(new Vector3(1f, 1f, 1f), 0.5f);
			t.SetId(animaID);
			t.onComplete = delegate(){
				StarAnima();
				  return;
			};
			  return;
		};
	}

	public void EndAnima()
	{
		DOTween.Kill(animaID);
		isStar = false;
		this.gameObject.SetActive(false);
	}
}
