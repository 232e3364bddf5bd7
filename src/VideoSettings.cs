/// <summary>
/// Two video setting kinds, shadows and reflections, serializable for Unity fields.
/// </summary>
[System.Serializable]
public enum VideoSettings
{
    Shadows,
    Reflections,
}
