/// <summary>
/// Four rectangle corners ordered clockwise starting from the top left.
/// </summary>
[System.Serializable]
public enum RectVertex
{
    TopLeft,
    TopRight,
    BottomRight,
    BottomLeft

}
