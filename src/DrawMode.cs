/// <summary>
/// Selects drawing from a photo or from a face, serializable for Unity.
/// </summary>
[System.Serializable]
public enum DrawMode
{
    Photo,
    Face

}
