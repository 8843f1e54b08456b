public partial class CTraceListDoc : CDocument
{
    public static CRuntimeClass _GetBaseClass()
    {
        return CDocument.GetThisClass();
    }

    /// <summary>
    /// Integer flag: 1 after a trace is added, 0 once a removal leaves no current trace.
    /// </summary>
    public int HasTrace
    {
        get
        {
            return m_bHasTrace;
        }
    }

    public CTrcListElement Get_pTrace
    {
        get
        {
            return m_trace;
        }
    }

    public override int OnNewDocument()
    {
        // When base setup fails, 0 is returned and DeleteContents is not called.
        if (base.OnNewDocument() == 0)
        {
            return 0;
        }

        DeleteContents();

        return 1;
    }

    public override void DeleteContents()
    {
    }

    public override int OnOpenDocument(string lpszPathName)
    {
        return base.OnOpenDocument(lpszPathName);
    }

    public void InitializeDocu()
    {
        CreateEvent(null, 12);
    }

    public void AddTraceToDoc(CTrcListElement pEvent)
    {
        // Appends the trace, makes it current and sets the flag before all views refresh.
        m_traceList.AddTail(pEvent);
        m_trace = pEvent;
        m_bHasTrace = 1;
        UpdateAllViews(null);
    }

    public void SaveEventTrace()
    {
        DoFileSave();
    }

    public void DeleteAllTrace()
    {
        ClearTraceList();
    }

    public void DeleteTraceFromDoc()
    {
        // Without a current trace nothing is removed and views are not refreshed.
        if (m_trace == null)
        {
            return;
        }
        RemoveFromList(m_trace);
        // The list's last element becomes current, and the flag follows whether it is null.
        m_trace = m_traceList[m_traceList.Count - 1];
        m_bHasTrace = m_trace != null ? 1 : 0;
        UpdateAllViews(null);
    }

    public CTrcListElement CreateEvent(
        string strName,
        ushort nType)
    {
        CTrcListElement trcEvent = null;
        trcEvent = new CTrcListElement(strName, nType);

        return trcEvent;
    }
}
