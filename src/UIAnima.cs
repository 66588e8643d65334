/*
 * Scales panels between 0.3 and full size over half a second with DOTween, and deactivates them
 * once they are hidden. The callback passed when showing is kept in one static field and runs
 * after the next hide finishes, whichever panel that is.
 */
using UnityEngine;
using DG.Tweening;

public static class UIAnima
{
    public delegate void CallFunc();
    public static CallFunc dicCallFunc;
    public static float AnimaTime = 0.5f;
    public static Vector3 maxVextor = new Vector3(1, 1, 1);
    public static Vector3 minVextor = new Vector3(0.3f, 0.3f, 0.3f);
    public static void ShowPanelAnima(Transform nPanel, CallFunc callFunc = null)
    {
        dicCallFunc = callFunc;

        // Stops any running tween, so an unfinished hide can't deactivate the panel after it
        // reappears.
        nPanel.DOKill();
        nPanel.localScale = minVextor;
        nPanel.gameObject.SetActive(true);

        nPanel.DOScale(maxVextor, AnimaTime);
    }

    public static void HidPanelAnima(Transform nPanel)
    {
        nPanel.DOScale(minVextor, AnimaTime).onComplete = () =>
        {
            nPanel.gameObject.SetActive(false);
            if (dicCallFunc != null)
            {
                dicCallFunc();
            }
        };
    }
}
