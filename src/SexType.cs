/// <summary>
/// Two sex values, male and female, serializable for Unity fields.
/// </summary>
[System.Serializable]
public enum SexType
{
	Male,
	Female
}
