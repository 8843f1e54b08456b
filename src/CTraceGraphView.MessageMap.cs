public partial class CTraceGraphView
{
    /// <summary>
    /// Declared new, not override, so base-typed calls bypass it.
    /// </summary>
    public new AFX_MSGMAP GetMessageMap()
    {
        return _GetBaseMessageMap();
    }
}
