/// <summary>
/// Camera types with explicit values zero to three pinning each stored number.
/// </summary>
[System.Serializable]
public enum DCCameraType
{
    CharacterFace = 0,
    CharacterStatic = 1,
    Scene = 2,
    CharacterFaceLong = 3,
}
