/// <summary>
/// Phases of play; loading a level and reviving set Playing.
/// </summary>
public enum GameState
{
    ChooseGun,
    Playing,
    Failed,
    Win,
}
