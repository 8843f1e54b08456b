public partial class CTraceListDoc
{
    /// <summary>
    /// Declared new, so calls through a base reference skip it.
    /// </summary>
    public new AFX_MSGMAP GetMessageMap()
    {
        return _GetBaseMessageMap();
    }
}
