/// <summary>
/// Lists the two character choices as serializable enum values for Unity.
/// </summary>
[System.Serializable]
public enum CharacterType
{
	CharacterBlondie,
	CharacterHGuy
}
