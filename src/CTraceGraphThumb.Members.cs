public partial class CTraceGraphThumb
{
    /// <summary>Where the mouse held the view frame last, in client pixels.</summary>
    public CPoint m_ptDrag;
}
