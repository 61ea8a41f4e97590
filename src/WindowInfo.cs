/// <summary>
/// Window identifiers numbered 0 to 7 in declaration order, except StartTransition, which is fixed
/// at 13.
/// </summary>
public enum WindowInfo
{
    Credits, StartCutscene, Menu,
    Settings, EndCutscene, GameOverlay,
    Pause, Exit, StartTransition = 13
}
