/// <summary>
/// 定义: the score rows, by score_item1 id (school) and score_item2 id (college).
/// </summary>
public class Define
{
    public enum SCORE
    {
        Influence = 1,
        Reputation = 2,
        ServeCanteen = 3,
        ServeDormitory = 4,
        ServeLogistc = 5,
        ServeLibrary = 6,
        ServeStadium = 7,
        ServeSanatary = 8,
        Association = 9,
        OtherUnit = 10,
        Cities = 11,
    }

    public enum COLLEGESCORE
    {
        Construct = 1,
        Article = 2,
        Patent = 3,
        Award = 4,
        Project = 5,
        Teacher = 6,
        Elective = 7,
        Special = 8,
    }
}
