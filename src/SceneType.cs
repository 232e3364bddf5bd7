/// <summary>
/// Six selectable scene backdrops, serializable so Unity can store the choice.
/// </summary>
[System.Serializable]
public enum SceneType
{
    GenDressingRoom,
	GenCircleSet,
    CitySkyline,
	HotLips,
	ColorBox,
	Graffiti
}
