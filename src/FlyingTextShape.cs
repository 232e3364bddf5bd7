/// <summary>
/// Layout shapes for flying text: a pyramid or one per line.
/// </summary>
[System.Serializable]
public enum FlyingTextShape
{
	Pyramid,
	PerLine
}
