// The graph view's members as Module1's older frame routines (jnn…jqp) and the event window
// (gkq…gkt) call them: the view arrives as the int slot of its image. An event window's owner may
// be an analysis page instead (gkn), which reconstruct, recalculate and show events leave alone.
internal unsafe partial class Module1
{
    private static CTraceGraphView View(int view)
    {
        return (CTraceGraphView)CObject.FromImage(view);
    }

    private static CCmdUI Cmd(CCmdUI* pCmdUI)
    {
        return (CCmdUI)CObject.FromImage((nint)pCmdUI);
    }

    internal static void jcl(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateCursor(Cmd(pCmdUI));
    }

    internal static void jcm(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateMarkerMode(Cmd(pCmdUI));
    }

    internal static void jcq(int view)
    {
        if (View(view) != null)
        {
            View(view).OnEditReconstructtrace();
        }
    }

    internal static void jcr(int view)
    {
        if (View(view) != null)
        {
            View(view).OnEventsRecalc();
        }
    }

    internal static void jcs(int view)
    {
        if (View(view) != null)
        {
            View(view).OnViewEvents();
        }
    }

    internal static void jcu(int view, int bPrevious, int bLimit = 0)
    {
        // An event window attached to an analysis page (gkn) steps the page's event list instead;
        // one without an owner steps nothing. With bLimit the list goes to its first or last item.
        if (View(view) != null)
        {
            View(view).GotoEvent(bPrevious, bLimit);
        }
        else if (view != 0 && bLimit != 0)
        {
            fyy((CAnalysisPage*)view, bPrevious != 0 ? 1 : gae((CListBox*)(view + 768)));
        }
        else if (view != 0)
        {
            fyy((CAnalysisPage*)view, fzy((CListBox*)(view + 768)) + (bPrevious != 0 ? 0 : 2));
        }
    }

    internal static void jcw(int view, LsaPart part)
    {
        View(view).SetLsaMode(part);
    }

    internal static void jcx(int view, LsaPart part, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateLsaMode(part, Cmd(pCmdUI));
    }

    internal static void jdj(int view)
    {
        View(view).ResetZoom();
    }

    internal static void jdk(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateResetZoom(Cmd(pCmdUI));
    }

    internal static void jdl(int view)
    {
        View(view).ToggleGrid();
    }

    internal static void jdm(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateGrid(Cmd(pCmdUI));
    }

    internal static void jdn(int view)
    {
        View(view).Zoom(0);
    }

    internal static void jdo(int view, CCmdUI* pCmdUI)
    {
        View(view).UpdateZoom(0, Cmd(pCmdUI));
    }

    internal static void jdp(int view)
    {
        View(view).Zoom(1);
    }

    internal static void jdq(int view, CCmdUI* pCmdUI)
    {
        View(view).UpdateZoom(1, Cmd(pCmdUI));
    }

    internal static void jdr(int view)
    {
        View(view).OnToggleLabels();
    }

    internal static void jds(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateLabels(Cmd(pCmdUI));
    }

    internal static void jdv(int view)
    {
        View(view).ToggleScale();
    }

    internal static void jdw(int view)
    {
        View(view).OnToggleCursor();
    }

    internal static void jdx(int view, int nShow)
    {
        View(view).ShowHeader(nShow);
    }

    internal static void jei(int view)
    {
        View(view).SetEventMode(EventMode.Select);
    }

    internal static void jej(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateEventMode(EventMode.Select, Cmd(pCmdUI));
    }

    internal static void jek(int view)
    {
        View(view).SetEventMode(EventMode.Edit);
    }

    internal static void jel(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateEventMode(EventMode.Edit, Cmd(pCmdUI));
    }

    internal static void jem(int view)
    {
        View(view).SetEventMode(EventMode.Insert);
    }

    internal static void jen(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateEventMode(EventMode.Insert, Cmd(pCmdUI));
    }

    internal static void jeo(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateNextEvent(Cmd(pCmdUI));
    }

    internal static void jeq(int view)
    {
        View(view).OnOverlayRefresh();
    }

    internal static void jes(int view)
    {
        View(view).OnOverlayClear();
    }

    internal static void jet(int view)
    {
        View(view).OnViewMarkers();
    }

    internal static void jeu(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateOverlayClear(Cmd(pCmdUI));
    }

    internal static void jev(int view)
    {
        View(view).OnToggleOverlay();
    }

    internal static void jew(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateOverlay(Cmd(pCmdUI));
    }

    internal static void jey(int view)
    {
        View(view).OnMarkerClear();
    }

    internal static void jez(int view)
    {
        View(view).OnMarkerAutolocate();
    }

    internal static void jfa(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateMarkerClear(Cmd(pCmdUI));
    }

    /// <summary>Next (1) or previous (-1) trace; the frame checks the document first (jog, joh).</summary>
    internal static void jec(int view, int nStep)
    {
        if (nStep > 0)
        {
            View(view).NextTrace();
        }
        else
        {
            View(view).PreviousTrace();
        }
    }

    /// <summary>Whether the trace-list document at the image address holds a trace.</summary>
    internal static int jjl(int doc)
    {
        return ((CTraceListDoc)CObject.FromImage(doc)).HasTrace;
    }

    internal static void jqk(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        ((CTraceListFrame)CObject.FromImage((nint)frame)).OnUpdateListInsert(Cmd(pCmdUI));
    }

    /// <summary>The frame's own store (1: plain), as its OnFileStore does.</summary>
    internal static void jqo(CTraceListFrame* frame, int bPlain)
    {
        ((CTraceListFrame)CObject.FromImage((nint)frame)).StoreTraces(bPlain);
    }
}
