/// <summary>
/// Reflectance mode of the display preferences; hpl toggles between the two.
/// </summary>
public enum ReflMode
{
    NewMode = 0,
    RefMode = 1,
}
