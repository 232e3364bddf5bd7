/// <summary>
/// Four dance categories, from music video to generic, serializable for Unity.
/// </summary>
[System.Serializable]
public enum DanceCategory
{
    MusicVideo,
    Energetic,
    HipHop,
    Generic

}
