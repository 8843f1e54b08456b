/// <summary>
/// Reflectance mode of the display preferences; OnToggleReflMode toggles between the two.
/// </summary>
public enum ReflMode
{
    NewMode = 0,
    RefMode = 1,
}
