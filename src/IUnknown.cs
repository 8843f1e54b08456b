/// <summary>
/// GetInterface hands back the given owner object unchanged, with no lookup.
/// </summary>
public class IUnknown
{
    public static IUnknown GetInterface(
        IUnknown pOwnerClass)
    {
        return pOwnerClass;
    }
}
