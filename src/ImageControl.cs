/*
 * Cycles ShowImage through ShowSprites with a slow alpha pulse while enabled; OnEnable starts the
 * coroutine and OnDisable stops it, so re-enabling restarts from the first sprite at the starting
 * alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageControl : MonoBehaviour
{
    public Image ShowImage;

    public Sprite[] ShowSprites;

    Coroutine _show_coroutine;

    private void Awake()
    {
        this._show_coroutine = null;
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        this._show_coroutine = StartCoroutine(this.LoopShow());
    }

    private void OnDisable()
    {
        if(null != this._show_coroutine)
        {
            StopCoroutine(this._show_coroutine);

            this._show_coroutine = null;
        }
    }

    /// <summary>
    /// Each sprite fades up 30 steps of 0.01 every 0.1 s, alpha 0.4 to 0.7 over 3 s, then back to
    /// 0.4 over 3 s, so one sprite lasts 6 s. ShowSprites must be non-empty, because the loop
    /// yields only inside the per-sprite steps.
    /// </summary>
    IEnumerator LoopShow()
    {
        float alpha = 0.4f;

        Color color = new Color(1, 1, 1, alpha);

        while(true)
        {
            for(int index = 0; index < this.ShowSprites.Length; index++)
            {
                this.ShowImage.sprite = this.ShowSprites[index];

                for(int times = 0; times < 30; times++)
                {
                    color.a += 0.01f;
    
                    this.ShowImage.color = color;
    
                    yield return new WaitForSeconds(0.1f);
                }
    
                for(int times = 0; times < 30; times++)
                {
                    color.a -= 0.01f;
    
                    this.ShowImage.color = color;
    
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }
    }
}
