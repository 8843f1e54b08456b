/// <summary>
/// The graph's event mode, in the order of the frame's mode handlers. Module1 stores it as an
/// int at graph +620.
/// </summary>
public enum EventMode
{
    Select = 0,
    Edit = 1,
    Insert = 2,
}
