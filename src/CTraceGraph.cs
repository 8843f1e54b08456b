using System;

/// <summary>
/// The trace graph. Its image is what Module1's CTraceGraph routines read: origins and extents
/// at 120/128/136/144 (km, dB), the document slot at 152, the width at 188, the grid at 228, the
/// display mode at 240, the zoom stack at 588, the event mode at 620, the option read by GetGraphOption at
/// 628, the cursors at 648/656, the cursor mode at 664, the full X extent at 1312 and the zoom
/// scale at 1328. A member with a twin among those routines calls it with the image.
/// </summary>
public unsafe class CTraceGraph : CTraceGraphBase
{
    private const int ZoomStackOffset = 588;
    private const int ZoomStackDepth = 16;
    private const int DocTraceOffset = 216;

    /// <summary>The index of the current trace in m_pTraceList, -1 for none.</summary>
    public int m_nCurrentTrace = -1;

    /// <summary>The current event of the current trace; events are numbered from 1, 0 is none.</summary>
    public int m_nCurrentEvent;

    /// <summary>The event codes of the current trace: 'S' marks a splice, '>' an end.</summary>
    public string m_strEventCodes = "";

    /// <summary>Markers 1 to 6 in km; NaN is a marker that is not placed.</summary>
    public double[] m_adMarker = NewMarkers();

    /// <summary>The stored markers that StoreMarkers and RestoreMarkers exchange.</summary>
    public double[] m_markerList = NewMarkers();

    public int m_nMarkerMode;
    public int m_nLsaState;
    public int m_bShowEvents;
    public int m_bShowMarkers;
    public int m_bLabels;
    public int m_bCursorLine;
    public int m_bOverlay;
    public int m_bOverlayValid;

    public CTraceGraph()
    {
        // The zoom stack keeps at most this many levels (Push reads the limit at stack +28). The
        // view starts as the full view: 400 km, the zoom ceiling of ZoomToEvent, and 64 dB.
        SetImageInt(ZoomStackOffset + 28, ZoomStackDepth);
        m_dFullExtentX = 400d;
        Module1.ResetView((CTraceGraphBase*)m_pThis);
    }

    protected override int ImageSize
    {
        get { return 1400; }
    }

    private CTraceGraph* Image
    {
        get { return (CTraceGraph*)m_pThis; }
    }

    internal CZoomStack* ZoomStack
    {
        get { return (CZoomStack*)(m_pThis + ZoomStackOffset); }
    }

    public double m_dOriginX
    {
        get { return ImageDouble(120); }
        set { SetImageDouble(120, value); }
    }

    public double m_dOriginY
    {
        get { return ImageDouble(128); }
        set { SetImageDouble(128, value); }
    }

    public double m_dExtentX
    {
        get { return ImageDouble(136); }
        set { SetImageDouble(136, value); }
    }

    public double m_dExtentY
    {
        get { return ImageDouble(144); }
        set { SetImageDouble(144, value); }
    }

    /// <summary>The CTraceDoc image address of the current trace, 0 for none.</summary>
    public int m_nDocument
    {
        get { return ImageInt(152); }
        set { SetImageInt(152, value); }
    }

    public int m_bGrid
    {
        get { return ImageInt(228); }
    }

    public EventMode m_eventMode
    {
        get { return (EventMode)ImageInt(620); }
    }

    public double m_dLeftCursor
    {
        get { return ImageDouble(648); }
    }

    public double m_dRightCursor
    {
        get { return ImageDouble(656); }
    }

    public double m_dFullExtentX
    {
        get { return ImageDouble(1312); }
        set { SetImageDouble(1312, value); }
    }

    private static double[] NewMarkers()
    {
        double[] markers = new double[6];
        for (int i = 0; i < markers.Length; i++)
        {
            markers[i] = double.NaN;
        }
        return markers;
    }

    private void Redraw()
    {
        Module1.Invalidate((CWnd*)m_pThis, 1);
    }

    // -1 toggles a state; any other value is stored, as Module1.SetGrid does.
    private static int Toggle(int nOld, int nState)
    {
        if (nState == -1)
        {
            return nOld == 0 ? 1 : 0;
        }
        return nState;
    }

    /// <summary>
    /// Offers the key to the Handle*Keys routine that the graph's state selects: marker mode n (1
    /// to 6) moves marker n, a left or right LSA part (1, 2 or 3, 4) that cursor; otherwise the
    /// keys zoom while the zoom stack is empty and scroll a view zoomed from it. A key the routine
    /// does not take goes to the default handler.
    /// </summary>
    public void OnKeyDown(uint nChar, uint nRepCnt, uint nFlags)
    {
        int handled;
        if (m_nMarkerMode == 1)
        {
            handled = Module1.HandleMarkerKeys1(Image, nChar, nRepCnt, nFlags);
        }
        else if (m_nMarkerMode == 2)
        {
            handled = Module1.HandleMarkerKeys2(Image, nChar, nRepCnt, nFlags);
        }
        else if (m_nMarkerMode == 3)
        {
            handled = Module1.HandleMarkerKeys3(Image, nChar, nRepCnt, nFlags);
        }
        else if (m_nMarkerMode == 4)
        {
            handled = Module1.HandleMarkerKeys4(Image, nChar, nRepCnt, nFlags);
        }
        else if (m_nMarkerMode == 5)
        {
            handled = Module1.HandleMarkerKeys5(Image, nChar, nRepCnt, nFlags);
        }
        else if (m_nMarkerMode == 6)
        {
            handled = Module1.HandleMarkerKeys6(Image, nChar, nRepCnt, nFlags);
        }
        else if (m_nLsaState == 1 || m_nLsaState == 2)
        {
            handled = Module1.HandleLeftCursorKeys(Image, nChar, nRepCnt, nFlags);
        }
        else if (m_nLsaState == 3 || m_nLsaState == 4)
        {
            handled = Module1.HandleRightCursorKeys(Image, nChar, nRepCnt, nFlags);
        }
        else if (GetZoomDepth() == 0)
        {
            handled = Module1.HandleZoomKeys(Image, nChar, nRepCnt, nFlags);
        }
        else
        {
            handled = Module1.HandleScrollKeys(Image, nChar, nRepCnt, nFlags);
        }
        if (handled == 0)
        {
            Module1.DefaultOnKeyDown(this, nChar, nRepCnt, nFlags);
        }
    }

    /// <summary>Paints the graph (drawing is the renderer's stand-in): the thumbnail frames the range shown.</summary>
    public void OnPaint()
    {
        ((CTraceGraphView)GetParent()).m_pThumb.SetViewport(m_dOriginX, m_dOriginY, m_dExtentX, m_dExtentY);
    }

    public void OnHScroll(uint nSBCode, uint nPos, CScrollBar pScrollBar)
    {
        Module1.OnHScroll(Image, nSBCode, nPos, null);
    }

    public void OnVScroll(uint nSBCode, uint nPos, CScrollBar pScrollBar)
    {
        Module1.OnVScroll(Image, nSBCode, nPos, null);
    }

    /// <summary>
    /// 1 zooms in: the view is pushed on the zoom stack and both extents are halved (code 2). 0
    /// zooms out: the last pushed view comes back, or with an empty stack both extents double
    /// (code 3), up to the full view.
    /// </summary>
    public void Zoom(int bB)
    {
        if (bB != 0)
        {
            Module1.Push(ZoomStack, m_dOriginX, m_dOriginY, m_dOriginX + m_dExtentX, m_dOriginY + m_dExtentY);
            Module1.ZoomHorizontal(Image, 2u, 0u, null);
            Module1.ZoomVertical(Image, 2u, 0u, null);
        }
        else
        {
            zoomstate* state = Module1.Pop(ZoomStack);
            if (state != null)
            {
                double* corners = (double*)state;
                m_dOriginX = corners[2];
                m_dOriginY = corners[3];
                m_dExtentX = corners[0] - corners[2];
                m_dExtentY = corners[1] - corners[3];
                Module1.delete(state);
            }
            else
            {
                Module1.ZoomHorizontal(Image, 3u, 0u, null);
                Module1.ZoomVertical(Image, 3u, 0u, null);
                // Zooming out stops at the full view (the limits that ZoomToEvent clamps to): an
                // axis that reaches its full extent shows it from 0.
                if (m_dExtentX >= m_dFullExtentX)
                {
                    Module1.ZoomHorizontal(Image, 7u, 0u, null);
                    m_dOriginX = 0d;
                }
                if (m_dExtentY >= 64d)
                {
                    Module1.ZoomVertical(Image, 7u, 0u, null);
                    m_dOriginY = 0d;
                }
            }
        }
        Redraw();
    }

    /// <summary>
    /// Zoom in is enabled while an extent is above the floor that ZoomToEvent clamps to (0.01 km,
    /// 0.1 dB); zoom out while the view is not the full view.
    /// </summary>
    public void OnUpdateZoom(int bB, CCmdUI pCmdUI)
    {
        if (bB != 0)
        {
            pCmdUI.Enable(m_dExtentX > 0.01 || m_dExtentY > 0.1 ? 1 : 0);
        }
        else
        {
            pCmdUI.Enable(Module1.IsFullView(Image) == 0 ? 1 : 0);
        }
    }

    /// <summary>Empties the zoom stack and goes back to the full view (code 7).</summary>
    public void ResetZoom()
    {
        Module1.Clear(ZoomStack);
        Module1.ResetAndRedraw(Image);
    }

    public int IsFullView()
    {
        return Module1.IsFullView(Image);
    }

    public int GetZoomDepth()
    {
        return Module1.GetZoomDepth(ZoomStack);
    }

    public void SetGrid(int nState)
    {
        Module1.SetGrid(Image, nState);
    }

    public void SetEventMode(EventMode mode)
    {
        Module1.SetEventMode(Image, mode);
    }

    /// <summary>Takes the view's trace list; the current trace stays if it is still in it.</summary>
    public void SetTraceList(CTrcElementList pList)
    {
        SimulateScrollBarPos(pList);
        int nCount = GetTraceCount();
        if (m_nCurrentTrace >= nCount)
        {
            m_nCurrentTrace = nCount - 1;
        }
        SelectTrace(m_nCurrentTrace < 0 && nCount > 0 ? 0 : m_nCurrentTrace);
    }

    public int GetTraceCount()
    {
        return m_pTraceList == null ? 0 : m_pTraceList.Count;
    }

    /// <summary>
    /// Makes the trace at the index current: its document slot and event codes become the graph's
    /// and event navigation starts again. An index outside the list selects nothing.
    /// </summary>
    public void SelectTrace(int nIndex)
    {
        CTrcListElement element = m_pTraceList == null ? null : m_pTraceList[nIndex];
        m_nCurrentTrace = element == null ? -1 : nIndex;
        m_nDocument = element == null ? 0 : element.m_nDocument;
        m_nCurrentEvent = 0;
        m_strEventCodes = "";
        for (int i = 0; i < GetEventCount(); i++)
        {
            m_strEventCodes += (char)CT6.Event(CurrentTrace, i)->m_nCode;
        }
        Redraw();
    }

    public void SelectNextTrace()
    {
        if (m_nCurrentTrace + 1 < GetTraceCount())
        {
            SelectTrace(m_nCurrentTrace + 1);
        }
    }

    public void SelectPreviousTrace()
    {
        if (m_nCurrentTrace > 0)
        {
            SelectTrace(m_nCurrentTrace - 1);
        }
    }

    /// <summary>The trace (CT6) of the current trace's document, or null without one.</summary>
    internal CT6* CurrentTrace
    {
        get
        {
            if (m_nDocument == 0)
            {
                return null;
            }
            return (CT6*)((byte*)Module1.TraceDocFromSlot(m_nDocument, 0) + DocTraceOffset);
        }
    }

    /// <summary>The current trace's event count; a trace without a document has none.</summary>
    public int GetEventCount()
    {
        CT6* trace = CurrentTrace;
        return trace == null ? 0 : Module1.GetEventCount(trace);
    }

    /// <summary>Makes the event current and puts the left cursor at its start, as ZoomToEvent does.</summary>
    private void SelectEvent(int nEvent)
    {
        m_nCurrentEvent = nEvent;
        Module1.SetLeftCursor(Image, Module1.GetEventStart(CurrentTrace, nEvent));
    }

    /// <summary>Steps to the next event after nFrom; -1 steps from the current event.</summary>
    public void NextEvent(int nFrom)
    {
        int nEvent = (nFrom == -1 ? m_nCurrentEvent : nFrom) + 1;
        if (nEvent >= 1 && nEvent < GetEventCount())
        {
            SelectEvent(nEvent);
        }
    }

    /// <summary>Steps to the event before nFrom; -1 steps from the current event.</summary>
    public void PreviousEvent(int nFrom)
    {
        int nEvent = (nFrom == -1 ? m_nCurrentEvent : nFrom) - 1;
        if (nEvent >= 1 && nEvent < GetEventCount())
        {
            SelectEvent(nEvent);
        }
    }

    /// <summary>
    /// Steps one event back or forward; with bLimit it jumps to the first or last event, one step
    /// back from the second or on from the one before the last.
    /// </summary>
    public void GotoEvent(int bPrevious, int bLimit)
    {
        if (bPrevious != 0)
        {
            PreviousEvent(bLimit != 0 ? 2 : -1);
        }
        else
        {
            NextEvent(bLimit != 0 ? GetEventCount() - 2 : -1);
        }
    }

    public void OnUpdateEventNavigation(CCmdUI pCmdUI)
    {
        pCmdUI.Enable(GetEventCount() > 1 ? 1 : 0);
    }

    public void RecalculateEvents()
    {
        if (m_nDocument != 0)
        {
            Module1.Recalculate(Module1.TraceDocFromSlot(m_nDocument, 0), 1);
        }
        Redraw();
    }

    /// <summary>Reads the current trace's element again: its document slot, events from the start.</summary>
    public void ReloadTraceData(int nParam)
    {
        SelectTrace(m_nCurrentTrace);
    }

    public void SetMarkerMode(int nState)
    {
        m_nMarkerMode = Toggle(m_nMarkerMode, nState);
        Redraw();
    }

    public void OnUpdateMarkerMode(CCmdUI pCmdUI)
    {
        pCmdUI.SetCheck(m_nMarkerMode != 0 ? 1 : 0);
    }

    public int HasMarkers()
    {
        foreach (double marker in m_adMarker)
        {
            if (!double.IsNaN(marker))
            {
                return 1;
            }
        }
        return 0;
    }

    public void OnUpdateMarkerClear(CCmdUI pCmdUI)
    {
        pCmdUI.Enable(HasMarkers());
    }

    public void ClearMarkers()
    {
        m_adMarker = NewMarkers();
        Redraw();
    }

    /// <summary>Puts markers 1 to 6 on the starts of the current trace's events 1 to 6.</summary>
    public void AutoLocateMarkers()
    {
        m_adMarker = NewMarkers();
        int nCount = GetEventCount();
        for (int i = 0; i < m_adMarker.Length && i + 1 < nCount; i++)
        {
            m_adMarker[i] = Module1.GetEventStart(CurrentTrace, i + 1);
        }
        Redraw();
    }

    public void StoreMarkers(double[] markerList)
    {
        Array.Copy(m_adMarker, markerList, m_adMarker.Length);
    }

    public void RestoreMarkers(double[] markerList)
    {
        Array.Copy(markerList, m_adMarker, m_adMarker.Length);
        Redraw();
    }

    /// <summary>Moves a placed marker (0 to 5) by pixels of the current X scale.</summary>
    public void MoveMarker(int nMarker, int nPixels)
    {
        if (double.IsNaN(m_adMarker[nMarker]) || m_nClientWidth <= 0)
        {
            return;
        }
        m_adMarker[nMarker] += nPixels * m_dExtentX / m_nClientWidth;
        Redraw();
    }

    public void SetLsaState(int nState)
    {
        m_nLsaState = nState;
        Redraw();
    }

    public void ShowEvents()
    {
        m_bShowEvents = Toggle(m_bShowEvents, -1);
        Redraw();
    }

    public void ShowMarkers()
    {
        m_bShowMarkers = Toggle(m_bShowMarkers, -1);
        Redraw();
    }

    public void SetLabels(int nState)
    {
        m_bLabels = Toggle(m_bLabels, nState);
        Redraw();
    }

    public void OnUpdateLabels(CCmdUI pCmdUI)
    {
        pCmdUI.SetCheck(m_bLabels);
    }

    public void SetCursorLine(int nState)
    {
        m_bCursorLine = Toggle(m_bCursorLine, nState);
        Redraw();
    }

    public void OnUpdateCursorLine(CCmdUI pCmdUI)
    {
        pCmdUI.SetCheck(m_bCursorLine);
    }

    public void SetOverlay(int nState)
    {
        m_bOverlay = Toggle(m_bOverlay, nState);
        Redraw();
    }

    public void OnUpdateOverlay(CCmdUI pCmdUI)
    {
        pCmdUI.SetCheck(m_bOverlay);
    }

    /// <summary>Refreshes the overlay: the graph then holds one until ClearOverlay.</summary>
    public void UpdateOverlay()
    {
        m_bOverlayValid = 1;
        Redraw();
    }

    public void ClearOverlay()
    {
        m_bOverlayValid = 0;
        Redraw();
    }

    public void OnUpdateClearOverlay(CCmdUI pCmdUI)
    {
        pCmdUI.Enable(m_bOverlayValid);
    }
}
