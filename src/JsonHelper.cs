/// <summary>
/// JSON 工具: the name AdsControl decodes with; the same codec as MiniJson.
/// </summary>
public static class JsonHelper
{
    public static object jsonDecode(string json)
    {
        return MiniJson.jsonDecode(json);
    }
}
