/// <summary>
/// Photo interface states: none, two selection states, cropping, and snapshot.
/// </summary>
[System.Serializable]
public enum PhotoGUIMode
{
    None,
    SelectingPhoto,
    SelectPhoto,
    CropPhoto,
    Snapshot

}
