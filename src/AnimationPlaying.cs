/// <summary>
/// Names the animation phase playing: idle, clothing, pre-dance, dance, or bow.
/// </summary>
[System.Serializable]
public enum AnimationPlaying
{
    Idle,
    Clothing,
    PreDance,
    Dance,
    Bow
}
