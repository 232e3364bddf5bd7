/// <summary>
/// Toolbar buttons: back, sound, information, app help and forward, serializable.
/// </summary>
[System.Serializable]
public enum ToolbarOptionButton
{
    Back,
    Sound,
    Information,
    AppHelp,
    Forward

}
