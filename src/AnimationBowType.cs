/// <summary>
/// Lists four bow animation choices, serializable so Unity can store selections.
/// </summary>
[System.Serializable]
public enum AnimationBowType
{
    HandRaise,
    ThumbsUp,
    WavingTwoHands,
    Charge

}
