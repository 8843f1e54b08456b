/// <summary>
/// A trace of the trace list. Its image is what the routines read: the name (a CString slot) at +4
/// (SetName), the marked-for-removal flag at +8 (IsMarkedForRemoval), the document slot at +12 (GetDocument;
/// TraceDocFromSlot turns it into the CTraceDoc, HasDocument tells whether there is one) and the type at +16.
/// </summary>
public unsafe class CTrcListElement : CObject
{
    public CTrcListElement(string strName, ushort nType)
    {
        m_strName = strName;
        m_nType = nType;
    }

    protected override int ImageSize
    {
        get { return 20; }
    }

    public string m_strName
    {
        get { return CString.Get((CString*)(m_pThis + 4)); }
        set { CString.Set((CString*)(m_pThis + 4), value); }
    }

    /// <summary>The CTraceDoc image address, 0 when the element has no document.</summary>
    public int m_nDocument
    {
        get { return ImageInt(12); }
        set { SetImageInt(12, value); }
    }

    public ushort m_nType
    {
        get { return *(ushort*)(m_pThis + 16); }
        set { *(ushort*)(m_pThis + 16) = value; }
    }
}
