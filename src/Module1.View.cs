// The graph view's members as Module1's older frame routines (OnKeyDown…OnKeyboard) and the event window
// (GotoEvent…ShowEvents) call them: the view arrives as the int slot of its image. An event window's owner may
// be an analysis page instead (AttachOwner), which reconstruct, recalculate and show events leave alone.
internal unsafe partial class Module1
{
    private static CTraceGraphView View(int view)
    {
        // The int is the image address of a graph view. These forwarders hand it to
        // CObject.FromImage to reach the managed view.
        return (CTraceGraphView)CObject.FromImage(view);
    }

    private static CCmdUI Cmd(CCmdUI* pCmdUI)
    {
        // The command UI pointer is resolved to its managed object in the same way, so update
        // handlers can enable or check it.
        return (CCmdUI)CObject.FromImage((nint)pCmdUI);
    }

    internal static void OnUpdateCursor(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateCursor(Cmd(pCmdUI));
    }

    internal static void OnUpdateMarkerMode(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateMarkerMode(Cmd(pCmdUI));
    }

    internal static void OnEditReconstructtrace(int view)
    {
        // Only this handler and the next two check for a view before forwarding. An owner that is
        // an analysis page does not resolve to a view, so these calls leave it alone.
        if (View(view) != null)
        {
            View(view).OnEditReconstructtrace();
        }
    }

    internal static void OnEventsRecalc(int view)
    {
        if (View(view) != null)
        {
            View(view).OnEventsRecalc();
        }
    }

    internal static void OnViewEvents(int view)
    {
        if (View(view) != null)
        {
            View(view).OnViewEvents();
        }
    }

    internal static void GotoEvent(int view, int bPrevious, int bLimit = 0)
    {
        // An event window attached to an analysis page (AttachOwner) steps the page's event list instead;
        // one without an owner steps nothing. With bLimit the list goes to its first or last item.
        if (View(view) != null)
        {
            View(view).GotoEvent(bPrevious, bLimit);
        }
        else if (view != 0 && bLimit != 0)
        {
            // With bLimit, previous goes to event 1 (list item 0) and next goes to the event
            // numbered by the list's count, which is the last item, since item i is event i + 1.
            SelectEvent((CAnalysisPage*)view, bPrevious != 0 ? 1 : GetCount((CListBox*)(view + 768)));
        }
        else if (view != 0)
        {
            // GetCurSel is zero-based while events count from 1. From item 2 (event 3), previous
            // selects event 2 and next selects event 4. With no selection (-1), previous gives 0
            // and next gives 1.
            SelectEvent((CAnalysisPage*)view, GetCurSel((CListBox*)(view + 768)) + (bPrevious != 0 ? 0 : 2));
        }
    }

    internal static void SetLsaMode(int view, LsaPart part)
    {
        View(view).SetLsaMode(part);
    }

    internal static void OnUpdateLsaMode(int view, LsaPart part, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateLsaMode(part, Cmd(pCmdUI));
    }

    internal static void ResetZoom(int view)
    {
        View(view).ResetZoom();
    }

    internal static void OnUpdateResetZoom(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateResetZoom(Cmd(pCmdUI));
    }

    internal static void ToggleGrid(int view)
    {
        View(view).ToggleGrid();
    }

    internal static void OnUpdateGrid(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateGrid(Cmd(pCmdUI));
    }

    internal static void OnZoomOut(int view)
    {
        // Zoom and UpdateZoom take 0 for zooming out and 1 for zooming in.
        View(view).Zoom(0);
    }

    internal static void OnUpdateZoomOut(int view, CCmdUI* pCmdUI)
    {
        View(view).UpdateZoom(0, Cmd(pCmdUI));
    }

    internal static void OnZoomIn(int view)
    {
        View(view).Zoom(1);
    }

    internal static void OnUpdateZoomIn(int view, CCmdUI* pCmdUI)
    {
        View(view).UpdateZoom(1, Cmd(pCmdUI));
    }

    internal static void OnToggleLabels(int view)
    {
        View(view).OnToggleLabels();
    }

    internal static void OnUpdateLabels(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateLabels(Cmd(pCmdUI));
    }

    internal static void ToggleScale(int view)
    {
        View(view).ToggleScale();
    }

    internal static void OnToggleCursor(int view)
    {
        View(view).OnToggleCursor();
    }

    internal static void ShowHeader(int view, int nShow)
    {
        View(view).ShowHeader(nShow);
    }

    internal static void OnModeSelect(int view)
    {
        // Each mode command passes its EventMode value, which the graph stores as an int.
        View(view).SetEventMode(EventMode.Select);
    }

    internal static void OnUpdateModeSelect(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateEventMode(EventMode.Select, Cmd(pCmdUI));
    }

    internal static void OnModeEdit(int view)
    {
        View(view).SetEventMode(EventMode.Edit);
    }

    internal static void OnUpdateModeEdit(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateEventMode(EventMode.Edit, Cmd(pCmdUI));
    }

    internal static void OnModeInsert(int view)
    {
        View(view).SetEventMode(EventMode.Insert);
    }

    internal static void OnUpdateModeInsert(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateEventMode(EventMode.Insert, Cmd(pCmdUI));
    }

    internal static void OnUpdateNextEvent(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateNextEvent(Cmd(pCmdUI));
    }

    internal static void OnOverlayRefresh(int view)
    {
        View(view).OnOverlayRefresh();
    }

    internal static void OnOverlayClear(int view)
    {
        View(view).OnOverlayClear();
    }

    internal static void OnViewMarkers(int view)
    {
        View(view).OnViewMarkers();
    }

    internal static void OnUpdateOverlayClear(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateOverlayClear(Cmd(pCmdUI));
    }

    internal static void OnToggleOverlay(int view)
    {
        View(view).OnToggleOverlay();
    }

    internal static void OnUpdateOverlay(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateOverlay(Cmd(pCmdUI));
    }

    internal static void OnMarkerClear(int view)
    {
        View(view).OnMarkerClear();
    }

    internal static void OnMarkerAutolocate(int view)
    {
        View(view).OnMarkerAutolocate();
    }

    internal static void OnUpdateMarkerClear(int view, CCmdUI* pCmdUI)
    {
        View(view).OnUpdateMarkerClear(Cmd(pCmdUI));
    }

    /// <summary>Next (1) or previous (-1) trace; the frame checks the document first (OnNextTrace, OnPrevTrace).</summary>
    internal static void IncrementTrace(int view, int nStep)
    {
        // Only a positive step moves to the next trace; zero, like any negative value, moves to
        // the previous one.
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
    internal static int HasTrace(int doc)
    {
        // The document at the image address is resolved to its managed CTraceListDoc, whose
        // HasTrace value is returned.
        return ((CTraceListDoc)CObject.FromImage(doc)).HasTrace;
    }

    internal static void OnUpdateListInsert(CTraceListFrame* frame, CCmdUI* pCmdUI)
    {
        ((CTraceListFrame)CObject.FromImage((nint)frame)).OnUpdateListInsert(Cmd(pCmdUI));
    }

    /// <summary>The frame's own store (1: plain), as its OnFileStore does.</summary>
    internal static void StoreTraces(CTraceListFrame* frame, int bPlain)
    {
        ((CTraceListFrame)CObject.FromImage((nint)frame)).StoreTraces(bPlain);
    }
}
