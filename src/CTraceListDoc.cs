public partial class CTraceListDoc : CDocument
{
    public static CRuntimeClass _GetBaseClass()
    {
        return CDocument.GetThisClass();
    }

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
        int bSuccess = base.OnOpenDocument(lpszPathName);
        return bSuccess;
    }

    public void InitializeDocu()
    {
        CreateEvent(0, 12, 0);
    }

    public void AddTraceToDoc(CTrcListElement pEvent)
    {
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
    }

    public CTrcListElement CreateEvent(
        string strName,
        ushort nType)
    {
        CTrcListElement trcEvent = null;

        return trcEvent;
    }
}
