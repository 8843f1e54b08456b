/// <summary>
/// A mutable integer coordinate pair; the parameterless constructor zeroes both fields.
/// </summary>
public struct CPoint
{
    public int x;
    public int y;

    public CPoint()
    {
        x = 0;
        y = 0;
    }
}
