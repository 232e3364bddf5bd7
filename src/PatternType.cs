/// <summary>
/// Four formation patterns: classic diamond, front line, staggered front line, square.
/// </summary>
[System.Serializable]
public enum PatternType
{
    ClassicDiamond,
    FrontLine,
    FrontLineStaggered,
    Square
}
