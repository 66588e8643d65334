/// <summary>
/// 语言种类: saved as an int under the "Language" key.
/// </summary>
public enum LanguageKind
{
    SChinese = 0,
    TChinese = 1,
}
