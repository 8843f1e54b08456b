public partial class CTraceListFrame
{
    /// <summary>The list view beside the graph view (OnViewList activates it).</summary>
    public CTraceListView m_pListView;

    /// <summary>Module1's frame routines read the view at +536 and the document at +540.</summary>
    protected override int ImageSize
    {
        get { return 544; }
    }

    /// <summary>The graph view, held in the image slot at +536.</summary>
    public CTraceGraphView m_pView
    {
        get { return (CTraceGraphView)FromImage(ImageInt(536)); }
        set { SetImageInt(536, value == null ? 0 : (int)value.m_pThis); }
    }

    /// <summary>The trace-list document, held in the image slot at +540.</summary>
    public CTraceListDoc m_pDoc
    {
        get { return (CTraceListDoc)FromImage(ImageInt(540)); }
        set { SetImageInt(540, value == null ? 0 : (int)value.m_pThis); }
    }

    /// <summary>
    /// List insertion (and so cut and copy) is possible only while the document holds a trace, the
    /// same check that gates the frame's trace paging (HasTrace).
    /// </summary>
    public void OnUpdateListInsert(CCmdUI pCmdUI)
    {
        pCmdUI.Enable(m_pDoc != null && m_pDoc.HasTrace != 0 ? 1 : 0);
    }

    /// <summary>The frame's own store: 1 stores plain, 0 the code variant (as OnFileStore).</summary>
    public void StoreTraces(int bPlain)
    {
        m_pDoc.StoreTraces(bPlain);
    }
}
