/// <summary>
/// 游戏视图: the start screen, continuing a saved slot, or a new school in a slot.
/// </summary>
public enum GameView
{
    Start,
    Stage1,
    Stage2,
}
