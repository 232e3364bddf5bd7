/// <summary>
/// Picks whether animations are chosen at random or in sequence.
/// </summary>
[System.Serializable]
public enum AnimationSelectionMode
{
	RandomMode,
	Sequential
}
