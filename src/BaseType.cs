/// <summary>
/// 基础类型
/// </summary>
public class BaseType
{
    /// <summary>
    /// 教学状态: SchoolAttr.Teach is 0 outside the terms, 1 or 2 in term 1 or 2.
    /// </summary>
    public static class Teach
    {
        public const int 五弊 = 0;
    }
}
