/// <summary>
/// Reflectance type (relative: 1 to 4 through SetRelReflType, absolute: 0 to 5 through SetAbsReflType); Point is the
/// type both are set to when NewMode is left.
/// </summary>
public enum ReflType
{
    Point = 0,
}
