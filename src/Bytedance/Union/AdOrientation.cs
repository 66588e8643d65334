/*
 * Two orientations with fixed numbers: vertical is 0 and horizontal is 1.
 */
namespace ByteDance.Union
{
    /// <summary>
    /// 横竖屏广告枚举
    /// </summary>
    public enum AdOrientation
    {
        Vertical = 0,
        Horizontal = 1,
    }
}
