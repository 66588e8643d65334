/*
 * Static helpers that pop a transform in or out with a linear DOTween scale tween: ScaleShow
 * activates the object and grows it from the given scale to 1, while ScaleHide shrinks it from 1
 * to the given scale and deactivates it only when the tween completes.
 */
using UnityEngine;
using DG.Tweening;

public class AnimateTool
{
    public static void ScaleShow(Transform form, float time, float scale)
    {
        form.localScale = new Vector3(scale, scale, 1);
        form.gameObject.SetActive(true);
        Tweener t = form.DOScale(1f, time);
        t.SetEase(Ease.Linear);
        t.onComplete = delegate ()
        {
            return;
        };
    }

    public static void ScaleHide(Transform form, float time, float scale)
    {
        form.localScale = new Vector3(1, 1, 1);
        Tweener t = form.DOScale(scale, time);
        t.SetEase(Ease.Linear);
        t.onComplete = delegate ()
        {
            form.gameObject.SetActive(false);
            return;
        };
    }
}
