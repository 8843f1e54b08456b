public partial class CTraceListDoc
{
    /// <summary>1 while the document holds at least one trace.</summary>
    public int m_bHasTrace;

    /// <summary>The trace added last (Get_pTrace).</summary>
    public CTrcListElement m_trace;

    /// <summary>The traces of the document, in the order they were added.</summary>
    public readonly CTrcElementList m_traceList = new CTrcElementList();

    /// <summary>The last store's flag: 1 plain, 0 the code variant.</summary>
    public int m_bPlainStore = 1;

    public void ClearTraceList()
    {
        m_traceList.RemoveAll();
        m_trace = null;
        m_bHasTrace = 0;
        UpdateAllViews(null);
    }

    /// <summary>Takes the element out of the trace list; the others keep their order.</summary>
    private void RemoveFromList(CTrcListElement element)
    {
        var kept = new System.Collections.Generic.List<CTrcListElement>();
        for (int i = 0; i < m_traceList.Count; i++)
        {
            if (m_traceList[i] != element)
            {
                kept.Add(m_traceList[i]);
            }
        }
        m_traceList.RemoveAll();
        foreach (CTrcListElement trace in kept)
        {
            m_traceList.AddTail(trace);
        }
    }

    public void StoreTraces(int bPlain)
    {
        m_bPlainStore = bPlain;
        SaveEventTrace();
    }

    /// <summary>Redraws the views.</summary>
    public void RefreshTraces()
    {
        UpdateAllViews(null);
    }

    /// <summary>The trace list in the file: count, then each trace's type and name.</summary>
    public override unsafe void Serialize(CArchive ar)
    {
        if (ar.IsStoring() != 0)
        {
            ar.Write(m_traceList.Count);
            for (int i = 0; i < m_traceList.Count; i++)
            {
                CTrcListElement element = m_traceList[i];
                string name = element.m_strName;
                ar.Write((int)element.m_nType);
                ar.Write(name.Length);
                foreach (char ch in name)
                {
                    ar.Write((int)ch);
                }
            }
            return;
        }
        ClearTraceList();
        int count = 0;
        ar.Read(ref count);
        for (int i = 0; i < count; i++)
        {
            int type = 0, length = 0, ch = 0;
            ar.Read(ref type);
            ar.Read(ref length);
            var name = new System.Text.StringBuilder();
            for (int j = 0; j < length; j++)
            {
                ar.Read(ref ch);
                name.Append((char)ch);
            }
            CTrcListElement element = CreateEvent(name.ToString(), (ushort)type);
            element.m_nDocument = (int)CTraceDoc.Open(name.ToString());
            AddTraceToDoc(element);
        }
    }
}
