public partial class CTraceGraphView
{
    // The panes of the view: the header bar above, the graph, its thumbnail and the footer bar.
    public CTraceGraph m_pGraph;
    public CTraceGraphHeader m_pHeader;
    public CTraceGraphFooter m_pFooter;
    public CTraceGraphThumb m_pThumb;

    /// <summary>The trace list that the view shows (SetEventList).</summary>
    public CTrcElementList m_pEventList;

    public int m_bShowHeader = 1;
    public int m_bShowThumb = 1;

    /// <summary>Sets and reports state: whether the graph's scale is shown (ToggleScale).</summary>
    public int m_bShowScale = 1;

    // Twelve cached trace bitmaps with their masks and sizes (ReleaseTraceBitmaps).
    public readonly CBitmap[] m_apTraceBitmap = new CBitmap[12];
    public readonly CBitmap[] m_apMaskBitmap = new CBitmap[12];
    public readonly int[] m_anBitmapWidth = new int[12];
    public readonly int[] m_anBitmapHeight = new int[12];

    /// <summary>Creates the panes: the header and footer bars from their templates, the graph and the thumbnail.</summary>
    public new int OnCreate(CREATESTRUCT lpCreateStruct)
    {
        if (base.OnCreate(lpCreateStruct) == -1)
        {
            return -1;
        }
        m_pHeader = new CTraceGraphHeader();
        m_pFooter = new CTraceGraphFooter();
        m_pGraph = new CTraceGraph();
        m_pThumb = new CTraceGraphThumb();
        BarTemplates.CreateHeader(m_pHeader, this);
        BarTemplates.CreatePane(m_pGraph, this);
        BarTemplates.CreatePane(m_pThumb, this);
        BarTemplates.CreateFooter(m_pFooter, this);
        m_pHeader.m_pGraph = m_pGraph;
        RecalcLayout();
        return 0;
    }

    /// <summary>
    /// Shows or hides the header and the thumbnail as their flags say and lays out the panes shown
    /// over the view's client area: the header (40 pixels) on top, the footer (40) at the bottom,
    /// the thumbnail (80) above the footer and the graph in the rest. The thumbnail stands for the
    /// graph's full view; the graph's paint frames the visible range in it.
    /// </summary>
    public void RecalcLayout()
    {
        if (m_pGraph == null)
        {
            return;
        }
        m_pHeader.ShowWindow(m_bShowHeader != 0 ? SW_SHOW : SW_HIDE);
        m_pThumb.ShowWindow(m_bShowThumb != 0 ? SW_SHOW : SW_HIDE);
        tagRECT client = Win32.Get(m_hWnd).Rect;
        int top = m_bShowHeader != 0 ? 40 : 0, bottom = client.bottom - client.top - 40;
        int thumbTop = m_bShowThumb != 0 ? bottom - 80 : bottom;
        Place(m_pHeader, 0, 0, top);
        Place(m_pGraph, top, thumbTop, 0);
        Place(m_pThumb, thumbTop, bottom, 0);
        Place(m_pFooter, bottom, bottom + 40, 0);
        m_pThumb.m_dBaseExtentX = m_pGraph.m_dFullExtentX;
        m_pThumb.m_dBaseExtentY = 64d;
        m_pGraph.Invalidate();
    }

    private void Place(CWnd pane, int top, int bottom, int height)
    {
        tagRECT client = Win32.Get(m_hWnd).Rect;
        pane.MoveWindow(new tagRECT { top = top, right = client.right - client.left, bottom = height != 0 ? height : bottom });
        if (pane is CTraceGraphBase graphPane)
        {
            graphPane.m_nClientWidth = client.right - client.left;
            graphPane.m_nClientHeight = bottom - top;
        }
    }

    public void ToggleScale()
    {
        m_bShowScale = m_bShowScale == 0 ? 1 : 0;
        m_pGraph.Invalidate();
    }

    public void SetLsaMode(LsaPart part)
    {
        m_pGraph.SetLsaState((int)part);
    }

    public void OnUpdateLsaMode(LsaPart part, CCmdUI pCmdUI)
    {
        pCmdUI.SetRadio(m_pGraph.m_nLsaState == (int)part ? 1 : 0);
    }

    public void OnUpdateGrid(CCmdUI pCmdUI)
    {
        pCmdUI.SetCheck(m_pGraph.m_bGrid != 0 ? 1 : 0);
    }

    public void OnUpdateEventMode(EventMode mode, CCmdUI pCmdUI)
    {
        pCmdUI.SetRadio(Module1.GetEventMode(m_pGraph) == mode ? 1 : 0);
    }

    /// <summary>Next and previous trace share one handler, as next and previous event do: enabled with more than one trace.</summary>
    public void OnUpdateTraceNavigation(CCmdUI pCmdUI)
    {
        pCmdUI.Enable(m_pGraph.GetTraceCount() > 1 ? 1 : 0);
    }

    /// <summary>The document's trace list changed: the graph's current trace stays in it.</summary>
    public override void OnUpdate(CView pSender, int lHint, CObject pHint)
    {
        m_pGraph.SetTraceList(m_pEventList);
        base.OnUpdate(pSender, lHint, pHint);
    }

    /// <summary>Resetting the zoom has something to do only away from the full view.</summary>
    public void OnUpdateResetZoom(CCmdUI pCmdUI)
    {
        pCmdUI.Enable(m_pGraph.IsFullView() == 0 ? 1 : 0);
    }
}
