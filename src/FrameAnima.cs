/*
 * Plays a sprite sequence on an Image, moving to the next frame each time more than FrameTime
 * seconds have passed while the image is active. A sequence that doesn't loop hides after its last
 * frame. When randomShow is set, the animation starts hidden, and Hide schedules the next Show
 * after a random delay taken from randomTime. A looping run hides again after a random number of
 * passes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 按帧播放动画
/// </summary>
public class FrameAnima : MonoBehaviour
{
    public bool LoopFlag;//是否循环
    public float FrameTime;//帧时间间隔
    public Image ShowImage;//显示图片
    public Sprite[] ShowSprites;//帧显示List

    int show_index;//显示索引
    float now_time;//当前帧时间间隔

    #region 血量加载
    int dicShowNumber;//展示的动画次数

    int showNumber;//展示的次数
    [Header("在二位范围中随机")]
    public int[] randomTime;//随机显示的时间
    public int[] randomShow;//需要播放的次数
    #endregion
    private void Awake()
    {
        // 初始化时隐藏动画
        if (randomShow.Length != 0)
        {
            Hide();
        }

    }
    void Update()
    {
        if(ShowImage.gameObject.activeSelf)
        {
            now_time = now_time + Time.deltaTime;
            if(now_time>FrameTime)
            {
                // The timer resets to 0 instead of subtracting FrameTime, so leftover time is
                // dropped at every frame step.
                now_time = 0;
                //通过时间切换图片
                HandleImage(true);
            }
        }
    }
    /// <summary>
    /// 显示动画
    /// </summary>
    public void Show()
    {
        ShowImage.gameObject.SetActive(true);
        now_time = 0;
        show_index = 0;
        dicShowNumber = 0;
        HandleImage(false);
    }
    /// <summary>
    /// 隐藏动画
    /// </summary>
    public void Hide()
    {
        ShowImage.gameObject.SetActive(false);
        // 有随机时间才创建
        if (randomShow.Length != 0)
        {
            // Integer Random.Range excludes the upper bound, so randomTime values of 2 and 5 give
            // a delay of 2 to 4 seconds; both arrays need at least two entries.
            int showTime = Random.Range(randomTime[0], randomTime[1]);
            showNumber = Random.Range(randomShow[0], randomShow[1]);
            Invoke(nameof(Show),showTime);
        }
    }
    /// <summary>
    /// 处理帧动画
    /// </summary>
    /// <param name="next">是否切换到下一帧</param>
    void HandleImage(bool next)
    {
        if(next)
        {
            show_index++;
        }
        if(show_index>=ShowSprites.Length&&LoopFlag)//当前帧超出帧数组长度、动画为循环状态
        {
            //当前动画播放完成
            show_index = 0;
            dicShowNumber++;
            // Example with showNumber 2: each wrap raises dicShowNumber to 1, 2 and then 3, and
            // Hide runs on the third wrap, after three full passes; frame 0 is still assigned
            // below on the hidden image.
            if (randomShow.Length != 0 && dicShowNumber > showNumber)
            {
                Hide();
            }
        }
        if (show_index >= ShowSprites.Length)
        {
            Hide();
            return;
        }
        ShowImage.sprite = ShowSprites[show_index];
    }
}
