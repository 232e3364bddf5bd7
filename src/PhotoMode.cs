/// <summary>
/// Photo workflow states: none, selecting, photo selected, and snapshot taken.
/// </summary>
[System.Serializable]
public enum PhotoMode
{
    None,
    SelectPhoto,
    PhotoSelected,
    Snapshot

}
