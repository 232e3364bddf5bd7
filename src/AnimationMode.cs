/// <summary>
/// Chooses between no animation, idle, or regular movement, serializable for Unity.
/// </summary>
[System.Serializable]
public enum AnimationMode
{
	NoAnimation,
	Idle,
	RegularMove
}
