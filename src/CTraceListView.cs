/// <summary>
/// The list of the trace-list window's traces: a list view whose control is the view's own window
/// (HWND at image +32), read by Module1.6's CTraceListView routines (jrj … jrz).
/// </summary>
public unsafe class CTraceListView : CListView
{
    /// <summary>The view's creation: the one-time setup of the first view, then the base (jrx).</summary>
    public new int OnCreate(CREATESTRUCT lpCreateStruct)
    {
        return Module1.jrx((CTraceListView*)m_pThis, null);
    }

    /// <summary>Brings the list forward: the list control gets the focus.</summary>
    public void ActivateList()
    {
        SetFocus();
    }
}
