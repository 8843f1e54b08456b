/*
 * Drives the trace-list window that Program.OpenWindow builds, calling the handlers of its frame,
 * view, graph, thumbnail and footer directly and then reading the state fields they leave behind.
 * Command-state handlers are checked through Update, which gives each handler a fresh CCmdUI and
 * returns it so its enabled, check and radio fields can be read. Key tests set the Control key
 * through Win32.SetKeyState before the call and clear it afterwards, because that key state
 * outlives the test. Traces with events come from TraceFile, which writes Events to the temporary
 * folder. Traces with bare names such as "a.trc" give event navigation nothing to step to.
 */
using System.IO;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one after another, which matters here because focus,
/// capture and key state are shared Win32 state.
/// </summary>
[Collection("Win32")]
public unsafe class WindowTests
{
    /// <summary>
    /// Virtual-key codes for the arrow keys, typed as uint to match the key handlers; VK_CONTROL is
    /// an int because SetKeyState takes it.
    /// </summary>
    private const uint VK_LEFT = 37, VK_UP = 38, VK_RIGHT = 39, VK_DOWN = 40;
    private const int VK_CONTROL = 17;

    /// <summary>
    /// Each call builds a new CCmdUI, so no field set by an earlier handler can leak into this
    /// result.
    /// </summary>
    private static CCmdUI Update(System.Action<CCmdUI> handler)
    {
        var cmdUI = new CCmdUI();
        handler(cmdUI);
        return cmdUI;
    }

    /// <summary>
    /// With no names, this opens a window whose document has no trace, as the empty-window and
    /// reopen tests use it.
    /// </summary>
    private static CTraceListFrame Open(params string[] traces)
    {
        return Program.OpenWindow(traces);
    }

    /// <summary>Writes a trace file in the trace engine's form to the temporary folder; its path.</summary>
    internal static string TraceFile(string name, params string[] lines)
    {
        // File.WriteAllLines replaces any file with the same name, so a name reused by two tests,
        // such as j06.trc, always gets fresh content.
        string path = Path.Combine(Path.GetTempPath(), name);
        File.WriteAllLines(path, lines);
        return path;
    }

    /// <summary>
    /// Three event lines with second fields 0, 2.5 and 7. Event navigation puts the second field
    /// into the left cursor, so index 1 gives 2.5 and index 2 gives 7.
    /// </summary>
    private static readonly string[] Events = { "Event 0 0 0 -50 N", "Event 2.5 2.6 0.3 -60 S", "Event 7 7 0 -14 >" };

    [Fact]
    public void J01_OpenWindow_OpensMaximizedWithHeaderAndThumbnailShown()
    {
        // Resetting the flag to 0 first means the later check for 1 proves that OpenWindow set it.
        Module1.graphSizeFlag = 0;
        CTraceListFrame frame = Program.OpenWindow(new[] { "a.trc", "b.trc" });
        Assert.Equal(1, Module1.graphSizeFlag);

        // The style is read from the Win32 record kept for the frame's handle rather than from the
        // frame itself.
        Assert.NotEqual(0u, Win32.Get(frame.m_hWnd).Style & WS_MAXIMIZE);
        Assert.Equal(1, frame.m_pView.IsHeaderVisible());
        Assert.Equal(1, frame.m_pView.IsThumbVisible());
        Assert.Equal(1, frame.m_pDoc.HasTrace);
        var output = new StringWriter();
        Program.PrintState(frame, output);
        // Neither a.trc nor b.trc has events, so the next-event command is reported as disabled.
        Assert.Contains("View.NextEvent enabled=0", output.ToString());
        Assert.Contains("header=1 thumb=1 scale=1 events=0 showmarkers=0 active=CTraceGraphView date=", output.ToString());
    }

    [Fact]
    public void J02_Zoom_HalvesAndComesBackToTheFullView()
    {
        CTraceListFrame frame = Open("a.trc");
        CTraceGraph graph = frame.m_pView.m_pGraph;
        // At the full view there is nothing to zoom out to, so the command starts disabled.
        Assert.Equal(0, Update(frame.OnUpdateZoomOut).m_bEnabled);
        frame.OnZoomIn();
        frame.OnZoomIn();
        // Each zoom in halves both extents and pushes a view: 400 by 64 becomes 200 by 32, then
        // 100 by 16, at depth 2.
        Assert.Equal((100d, 16d, 2), (graph.m_dExtentX, graph.m_dExtentY, graph.GetZoomDepth()));
        Assert.Equal(1, Update(frame.OnUpdateZoomReset).m_bEnabled);
        // One zoom out pops one view, back to 200 by 32.
        frame.OnZoomOut();
        Assert.Equal((200d, 32d), (graph.m_dExtentX, graph.m_dExtentY));
        // Reset restores the full 400 by 64, empties the stack and disables reset again.
        frame.OnZoomReset();
        Assert.Equal((400d, 64d, 0, 1), (graph.m_dExtentX, graph.m_dExtentY, graph.GetZoomDepth(), graph.IsFullView()));
        Assert.Equal(0, Update(frame.OnUpdateZoomReset).m_bEnabled);
        // Execute returns false for the disabled command, and the X extent stays at 400.
        Assert.False(Program.Execute(frame, "OnZoomOut", TextWriter.Null));
        Assert.Equal(400d, graph.m_dExtentX);
    }

    [Fact]
    public void J02_Rules_ZoomOutWithAnEmptyStackStopsAtTheFullView()
    {
        CTraceListFrame frame = Open("a.trc");
        CTraceGraph graph = frame.m_pView.m_pGraph;
        // ZoomToEvent sets the view without pushing anything, so the stack stays empty for the
        // zoom outs that follow.
        Module1.ZoomToEvent((CTraceGraph*)graph.m_pThis, 50d, 20d, 40d);
        // A true result means the scroll command ran through Execute.
        Assert.True(Program.Execute(frame, "View.OnHScroll 3 0", TextWriter.Null));
        frame.OnZoomOut();
        // With an empty stack, zoom out widens the current view itself. Here that gives an X
        // extent of 80, the full Y extent of 64 and a Y origin of 0.
        Assert.Equal((80d, 64d, 0d), (graph.m_dExtentX, graph.m_dExtentY, graph.m_dOriginY));
        // Further zoom outs keep widening until they stop at the full view.
        for (int i = 0; i < 3; i++)
        {
            frame.OnZoomOut();
        }
        // Once at the full view, the X origin is 0 and zoom out is disabled, however many extra
        // calls are made.
        Assert.Equal((400d, 0d, 1, 0), (graph.m_dExtentX, graph.m_dOriginX, graph.IsFullView(), Update(frame.OnUpdateZoomOut).m_bEnabled));
    }

    [Fact]
    public void J02_Rules_ZoomStack_AtItsLimitDropsTheOldestView()
    {
        CTraceListFrame frame = Open("a.trc");
        CTraceGraph graph = frame.m_pView.m_pGraph;
        // Seventeen pushes go onto a stack that holds sixteen views.
        for (int i = 0; i < 17; i++)
        {
            frame.OnZoomIn();
        }
        Assert.Equal(16, graph.GetZoomDepth());
        for (int i = 0; i < 16; i++)
        {
            frame.OnZoomOut();
        }
        // The full view (the oldest) was dropped: the last pop gives the first zoomed view.
        Assert.Equal((200d, 32d, 0), (graph.m_dExtentX, graph.m_dExtentY, graph.GetZoomDepth()));
        // The stack is now empty, so this zoom out follows the empty-stack rule and widens 200 by
        // 32 to the full 400 by 64.
        frame.OnZoomOut();
        Assert.Equal((400d, 64d), (graph.m_dExtentX, graph.m_dExtentY));
    }

    /// <summary>
    /// The first case, with X extent 0.02 and Y extent 32, leaves room to zoom in. The second, with
    /// 0.01 and 0.1, sits at the floor, so zoom in is disabled. Zoom out stays enabled in both
    /// cases because neither is the full view.
    /// </summary>
    [Theory]
    [InlineData(0.02, 32d, 1)]
    [InlineData(0.01, 0.1, 0)]
    public void J02_Rules_ZoomIn_IsEnabledAboveTheFloorThatZoomToEventClampsTo(double extentX, double extentY, int enabled)
    {
        CTraceListFrame frame = Open("a.trc");
        Module1.ZoomToEvent((CTraceGraph*)frame.m_pView.m_pGraph.m_pThis, 1d, extentX, extentY);
        Assert.Equal(enabled, Update(frame.OnUpdateZoomIn).m_bEnabled);
        Assert.Equal(1, Update(frame.OnUpdateZoomOut).m_bEnabled);
    }

    [Fact]
    public void J02_Rules_ZoomKeys_CtrlScalesByFineSteps()
    {
        CTraceGraph graph = Open("a.trc").m_pView.m_pGraph;
        // A plain left arrow is handled (returns 1) and halves the X extent from 400 to 200.
        Assert.Equal(1, Module1.HandleZoomKeys((CTraceGraph*)graph.m_pThis, VK_LEFT, 1, 0));
        // 0x8000 is the high bit that marks a key as down in Win32 key state.
        Win32.SetKeyState(VK_CONTROL, 0x8000);
        // With Ctrl down, the down arrow scales only the Y extent, by 1.2: 64 becomes 76.8, and X
        // stays at 200.
        Module1.HandleZoomKeys((CTraceGraph*)graph.m_pThis, VK_DOWN, 1, 0);
        Win32.SetKeyState(VK_CONTROL, 0);
        Assert.Equal(200d, graph.m_dExtentX);
        Assert.Equal(64d * 1.2, graph.m_dExtentY, 9);
        // A key that is not a zoom key returns 0, so the caller can pass it on.
        Assert.Equal(0, Module1.HandleZoomKeys((CTraceGraph*)graph.m_pThis, 'A', 1, 0));
    }

    [Fact]
    public void J03_GridAndScale_ToggleAndShowChecked()
    {
        CTraceListFrame frame = Open("a.trc");
        // The first toggle turns the grid on, and its menu check follows the graph's flag.
        frame.OnViewGrid();
        Assert.Equal((1, 1), (frame.m_pView.m_pGraph.m_bGrid, Update(frame.OnUpdateViewGrid).m_nCheck));
        frame.OnViewGrid();
        // Scale starts on, as the opening state print shows, so one toggle turns it off.
        frame.OnViewScale();
        Assert.Equal((0, 0, 0), (frame.m_pView.m_pGraph.m_bGrid, Update(frame.OnUpdateViewGrid).m_nCheck, frame.m_pView.m_bShowScale));
    }

    [Fact]
    public void J04_EventMode_OneRadioFollowsTheMode()
    {
        CTraceListFrame frame = Open("a.trc");
        // Only the radio of the mode that is set is on.
        frame.OnModeInsert();
        Assert.Equal(EventMode.Insert, Module1.GetEventMode(frame.m_pView.m_pGraph));
        Assert.Equal((0, 0, 1), (Update(frame.OnUpdateModeSelect).m_bRadio, Update(frame.OnUpdateModeEdit).m_bRadio, Update(frame.OnUpdateModeInsert).m_bRadio));
        frame.OnModeEdit();
        Assert.Equal(1, Update(frame.OnUpdateModeEdit).m_nCheck);
    }

    [Fact]
    public void J05_TraceNavigation_StopsAtTheEndsAndOneHandlerEnablesWithTwoTraces()
    {
        CTraceListFrame frame = Open("a.trc", "b.trc");
        CTraceGraph graph = frame.m_pView.m_pGraph;
        // At the first trace, previous does nothing and the index stays 0.
        frame.OnPrevTrace();
        Assert.Equal(0, Module1.GetCurrentTrace(graph));
        // Two nexts with two traces stop at the last index, 1.
        frame.OnNextTrace();
        frame.OnNextTrace();
        Assert.Equal(1, Module1.GetCurrentTrace(graph));
        // With two traces, both commands report enabled even at the last trace; a single trace
        // leaves previous disabled.
        Assert.Equal((1, 1), (Update(frame.OnUpdatePrevTrace).m_bEnabled, Update(frame.OnUpdateNextTrace).m_bEnabled));
        Assert.Equal(0, Update(Open("a.trc").OnUpdatePrevTrace).m_bEnabled);
    }

    [Fact]
    public void J05_Rules_TheCurrentTraceStaysInTheDocumentsList()
    {
        CTraceListFrame frame = Open("a.trc", "b.trc", "c.trc");
        CTraceGraph graph = frame.m_pView.m_pGraph;
        frame.OnNextTrace();
        frame.OnNextTrace();
        // Deleting the current trace at index 2 of three moves the index to 1, the new last entry.
        frame.m_pDoc.DeleteTraceFromDoc();
        Assert.Equal(1, graph.m_nCurrentTrace);
        // Emptying the document sets the index to -1, and next-trace becomes disabled.
        frame.m_pDoc.DeleteAllTrace();
        Assert.Equal((-1, 0), (graph.m_nCurrentTrace, Update(frame.OnUpdateNextTrace).m_bEnabled));
    }

    [Fact]
    public void J06_EventNavigation_StepsThroughTheTracesEvents()
    {
        CTraceListFrame frame = Open(TraceFile("j06.trc", Events));
        // Stepping to the next event moves the index to 1, puts that event's 2.5 into the left
        // cursor and gives the graph the keyboard focus.
        frame.OnEventNextActivate();
        CTraceGraph graph = frame.m_pView.m_pGraph;
        Assert.Equal((1, 2.5, graph.m_hWnd), (graph.m_nCurrentEvent, graph.m_dLeftCursor, Win32.Focus));
        // The header's buttons drive the same event stepping as the frame's commands.
        frame.m_pView.m_pHeader.OnNextevent();
        frame.OnEventNextActivate();
        Assert.Equal((2, 7d), (graph.m_nCurrentEvent, graph.m_dLeftCursor));
        frame.OnEventPrevActivate();
        frame.OnEventPrevActivate();
        frame.m_pView.m_pHeader.OnPrevevent();
        Assert.Equal((1, 2.5), (graph.m_nCurrentEvent, graph.m_dLeftCursor));
        Assert.Equal(1, Update(frame.m_pView.OnUpdateNextEvent).m_bEnabled);
    }

    [Fact]
    public void J06_Rules_EventNavigation_DoesNothingWithoutATraceOrWithoutEvents()
    {
        CTraceListFrame empty = Open();
        // Focus is cleared first, so the later check for 0 shows that the empty window never took
        // focus.
        Win32.SetFocus(0);
        empty.OnEventNextActivate();
        Assert.Equal((0, 0), (empty.m_pView.m_pGraph.m_nCurrentEvent, Win32.Focus));
        CTraceListFrame frame = Open("a.trc");
        frame.OnEventNextActivate();
        // a.trc has no events, so neither step command moves the index or the cursor.
        frame.OnNextEvent();
        Assert.Equal((0, 0d), (frame.m_pView.m_pGraph.m_nCurrentEvent, frame.m_pView.m_pGraph.m_dLeftCursor));
        Assert.Equal(0, Update(frame.m_pView.OnUpdatePrevEvent).m_bEnabled);
    }

    [Fact]
    public void J07_LsaParts_SetTheStateAndItsRadio()
    {
        CTraceListFrame frame = Open("a.trc");
        // The right-start part sets the state to 3, and only its radio is on.
        frame.OnLsaRightStart();
        Assert.Equal(3, frame.m_pView.m_pGraph.m_nLsaState);
        Assert.Equal((0, 1), (Update(frame.OnUpdateLsaLeftStart).m_bRadio, Update(frame.OnUpdateLsaRightStart).m_bRadio));
        frame.OnLsaLeftEnd();
        Assert.Equal((1, 0), (Update(frame.OnUpdateLsaLeftEnd).m_bRadio, Update(frame.OnUpdateLsaRightEnd).m_bRadio));
    }

    [Fact]
    public void J08_CursorsAndMarkers_MoveByPixelsWithFineStepsUnderCtrl()
    {
        CTraceListFrame frame = Open(TraceFile("j08.trc", Events));
        CTraceGraph graph = frame.m_pView.m_pGraph;
        CTraceGraph* g = (CTraceGraph*)graph.m_pThis;
        var point = new CPoint { x = 100, y = 5 };
        // A click at x = 100 puts the left cursor at 50.
        Module1.SetLeftCursorAtPoint(g, &point);
        Assert.Equal(50d, graph.m_dLeftCursor);
        Module1.HandleLeftCursorKeys(g, VK_RIGHT, 1, 0);
        // Under Ctrl, the left arrow steps by fine amounts, so the right step and three fine left
        // steps end at 53.5.
        Win32.SetKeyState(VK_CONTROL, 0x8000);
        Module1.HandleLeftCursorKeys(g, VK_LEFT, 3, 0);
        Win32.SetKeyState(VK_CONTROL, 0);
        Assert.Equal(53.5, graph.m_dLeftCursor);
        frame.m_pView.OnMarkerAutolocate();
        Module1.HandleMarkerKeys2(g, VK_UP, 2, 0);
        // Stored markers survive the clear that follows; after the clear, clear is disabled until
        // markers come back.
        frame.m_pView.StoreMarkers();
        frame.m_pView.OnMarkerClear();
        Assert.Equal(0, Update(frame.m_pView.OnUpdateMarkerClear).m_bEnabled);
        frame.m_pView.RestoreMarkers();
        // Assert.Equal compares doubles with double.Equals, which counts NaN as equal to NaN, so
        // the third slot must still be NaN.
        Assert.Equal(new[] { 2.5, 17d, double.NaN }, graph.m_adMarker[..3]);
    }

    [Fact]
    public void J08_GraphKeys_GoToTheRoutineThatTheStateSelects()
    {
        CTraceListFrame frame = Open(TraceFile("j06.trc", Events));
        CTraceGraph graph = frame.m_pView.m_pGraph;
        // In the default state, the left arrow zooms, halving the X extent to 200.
        graph.OnKeyDown(VK_LEFT, 1, 0);
        frame.OnLsaRightEnd();
        // In the right-end part, the right arrow moves the right cursor, here to 2.5.
        graph.OnKeyDown(VK_RIGHT, 1, 0);
        frame.OnLsaLeftStart();
        // In the left-start part, the right arrow with a count of 2 moves the left cursor, here to
        // 5.
        graph.OnKeyDown(VK_RIGHT, 2, 0);
        Assert.Equal((200d, 5d, 2.5), (graph.m_dExtentX, graph.m_dLeftCursor, graph.m_dRightCursor));
        frame.m_pView.OnMarkerAutolocate();
        // Marker mode 2 sends the arrow keys to the marker routine, so the up arrow moves marker 1
        // to 9.5.
        frame.m_pView.SetMarkerMode(2);
        graph.OnKeyDown(VK_UP, 1, 0);
        Assert.Equal(9.5, graph.m_adMarker[1]);
        frame.m_pView.SetMarkerMode(0);
        frame.m_pView.SetLsaState(0);
        // With both modes back at 0 and one zoom in, the right arrow scrolls, moving the X origin
        // to 1.25 at an X extent of 100.
        frame.OnZoomIn();
        graph.OnKeyDown(VK_RIGHT, 1, 0);
        Assert.Equal((100d, 1.25), (graph.m_dExtentX, graph.m_dOriginX));
    }

    [Fact]
    public void J08_Rules_CursorKeys_OtherKeysAreNotHandledAndSubPixelKmDoesNotMove()
    {
        CTraceGraph graph = Open("a.trc").m_pView.m_pGraph;
        CTraceGraph* g = (CTraceGraph*)graph.m_pThis;
        // Each key routine returns 0 for keys it does not own.
        Assert.Equal(0, Module1.HandleRightCursorKeys(g, VK_UP, 1, 0));
        Assert.Equal(0, Module1.HandleMarkerKeys1(g, 'X', 1, 0));
        // A move of 0.4 is too small to shift the cursor, while 1.2 moves it to 1.
        Module1.MoveRightCursorKm(g, 0.4);
        Assert.Equal(0d, graph.m_dRightCursor);
        Module1.MoveRightCursorKm(g, 1.2);
        Assert.Equal(1d, graph.m_dRightCursor);
        // One right-arrow scroll moves the X origin from 0 to 5.
        Module1.HandleScrollKeys(g, VK_RIGHT, 1, 0);
        Assert.Equal(5d, graph.m_dOriginX);
    }

    [Fact]
    public void J09_Panes_ToggleAndLayOutTheGraph()
    {
        CTraceListFrame frame = Open("a.trc");
        CTraceGraphView view = frame.m_pView;
        int withPanes = view.m_pGraph.m_nClientHeight;
        // Hiding both the header and the thumbnail gives their height, 120 in all, back to the
        // graph.
        frame.OnViewHeader();
        frame.OnViewThumb();
        Assert.Equal((0, 0), (view.m_pHeader.IsWindowVisible(), view.m_pThumb.IsWindowVisible()));
        Assert.Equal(withPanes + 120, view.m_pGraph.m_nClientHeight);
        frame.OnViewHeader();
        Assert.Equal(1, view.m_pHeader.IsWindowVisible());
        // The list command makes the list view the frame's active view.
        frame.OnViewList();
        Assert.Same(frame.m_pListView, frame.GetActiveView());
        // Events and markers start hidden, as the opening state print shows, so one toggle each
        // shows them.
        frame.OnViewEvents();
        frame.OnViewMarkers();
        Assert.Equal((1, 1), (view.m_pGraph.m_bShowEvents, view.m_pGraph.m_bShowMarkers));
    }

    [Fact]
    public void J10_OverlayLabelsCursor_ToggleAndOverlayWrapsInSevenBins()
    {
        CTraceListFrame frame = Open("a.trc");
        CTraceGraphView view = frame.m_pView;
        view.OnToggleLabels();
        view.OnToggleCursor();
        view.OnToggleOverlay();
        Assert.Equal((1, 1, 1), (Update(view.OnUpdateLabels).m_nCheck, Update(view.OnUpdateCursor).m_nCheck, Update(view.OnUpdateOverlay).m_nCheck));
        // A refresh fills the overlay, which enables clear; clear then disables it again.
        view.OnOverlayRefresh();
        Assert.Equal(1, Update(view.OnUpdateOverlayClear).m_bEnabled);
        view.OnOverlayClear();
        Assert.Equal(0, Update(view.OnUpdateOverlayClear).m_bEnabled);
        // The asserts show how the bin wraps: stepping past 6 lands on 0, and stepping below 0
        // lands on 6. Moving the bin leaves the overlay valid.
        view.IncrementOverlay(6);
        Assert.Equal(5, view.m_pHeader.m_nOverlayBin);
        view.IncrementOverlay(1);
        view.IncrementOverlay(1);
        Assert.Equal(0, view.m_pHeader.m_nOverlayBin);
        view.IncrementOverlay(-1);
        Assert.Equal(6, view.m_pHeader.m_nOverlayBin);
        view.IncrementOverlay(5);
        Assert.Equal(0, view.m_pHeader.m_nOverlayBin);
        Assert.Equal(1, view.m_pGraph.m_bOverlayValid);
    }

    [Fact]
    public void J11_Thumbnail_FollowsTheGraphAndItsDragMovesTheGraphsView()
    {
        CTraceListFrame frame = Open("a.trc");
        CTraceGraphThumb thumb = frame.m_pView.m_pThumb;
        // Moving the mouse without a button pressed does not start a drag.
        thumb.OnMouseMove(0, new CPoint { x = 50, y = 50 });
        frame.OnZoomIn();
        Assert.Equal((-1, 402), (thumb.m_rectView.left, thumb.m_rectView.right));
        // A press fixes the view rectangle and captures the mouse to the thumbnail.
        thumb.OnLButtonDown(0, new CPoint { x = 10, y = 10 });
        Assert.Equal((1, thumb.m_hWnd), (thumb.m_bFixed, Win32.Capture));
        // Dragging moves the rectangle. After the layout that the header toggle causes, the
        // graph's origin is 10 by 4.
        thumb.OnMouseMove(0, new CPoint { x = 30, y = 15 });
        frame.OnViewHeader();
        Assert.Equal((19, 4, 10d, 4d), (thumb.m_rectView.left, thumb.m_rectView.top, frame.m_pView.m_pGraph.m_dOriginX, frame.m_pView.m_pGraph.m_dOriginY));
        // Releasing the button ends the drag and frees the capture.
        thumb.OnLButtonUp(0, new CPoint { x = 30, y = 15 });
        Assert.Equal((0, 0), (thumb.m_bFixed, Win32.Capture));
    }

    [Fact]
    public void J11_Rules_SetViewport_FollowsItsCommentExampleAndKeepsTheViewWithoutABaseExtent()
    {
        CTraceGraphThumb thumb = Open("a.trc").m_pView.m_pThumb;
        thumb.m_nClientWidth = 200;
        thumb.m_dBaseExtentX = 1000d;
        // A client width of 200 and a base extent of 1000 map an origin of 250 and an extent of
        // 100 to a rectangle from 49 to 72.
        thumb.SetViewport(250d, 0d, 100d, 0d);
        Assert.Equal((49, 72), (thumb.m_rectView.left, thumb.m_rectView.right));
        Assert.Equal((-1, 2), (thumb.m_rectView.top, thumb.m_rectView.bottom));
        // With a base extent of 0, SetViewport leaves the rectangle as it was.
        thumb.m_dBaseExtentX = 0d;
        thumb.SetViewport(0d, 0d, 1d, 1d);
        Assert.Equal(49, thumb.m_rectView.left);
    }

    [Fact]
    public void J12_TraceListDocument_StoresAndOpensAgain()
    {
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        CTraceListFrame frame = Open("a.trc", TraceFile("j12.trc", Events));
        frame.m_pDoc.SetPathName(path);
        // The code store clears the plain-store flag before the document is stored.
        frame.OnFileStoreCode();
        Assert.Equal(0, frame.m_pDoc.m_bPlainStore);
        frame.OnFileStore();
        CTraceListDoc doc = Open().m_pDoc;
        // A fresh document opens the stored list, and the file is removed at once so that a failed
        // assert cannot leave it behind.
        Assert.Equal(1, doc.OnOpenDocument(path));
        File.Delete(path);
        Assert.Equal((2, 1), (doc.m_traceList.Count, doc.HasTrace));
        // The second trace was reloaded with its events, so a lookup at distance 3 finds one.
        Assert.Equal(2, Module1.FindEventAtDistance((CTraceDoc*)doc.m_traceList[1].m_nDocument, 3));
        // Deleting the current trace (the second) leaves a.trc as the current trace; a second
        // delete empties the document.
        doc.DeleteTraceFromDoc();
        Assert.Equal(("a.trc", 1), (doc.Get_pTrace.m_strName, doc.HasTrace));
        doc.DeleteTraceFromDoc();
        Assert.Equal(0, doc.HasTrace);
        frame.m_pDoc.DeleteAllTrace();
        // With no trace left, copy is disabled.
        Assert.Equal((0, 0), (frame.m_pDoc.HasTrace, Update(frame.OnUpdateEditCopy).m_bEnabled));
    }

    [Fact]
    public void J12_SpliceAndEndEvents_AndReleasingBitmaps()
    {
        CTraceListFrame frame = Open(TraceFile("j12a.trc", Events[0]), TraceFile("j12b.trc", Events));
        CTraceGraphView view = frame.m_pView;
        // The first trace has only one event line, so the view reports neither splice nor end
        // events; the second trace has both.
        Assert.Equal((0, 0), (view.HasSpliceEvents(), view.HasEndEvents()));
        frame.OnNextTrace();
        Assert.Equal((1, 1), (view.HasSpliceEvents(), view.HasEndEvents()));
        view.m_apTraceBitmap[3] = new CBitmap();
        view.m_anBitmapWidth[3] = 9;
        // Releasing the bitmaps clears each slot and its stored width.
        view.ReleaseTraceBitmaps();
        Assert.Equal((null, 0), (view.m_apTraceBitmap[3], view.m_anBitmapWidth[3]));
    }

    [Fact]
    public void J13_Footer_ExchangesItsNineStatusStringsBothWays()
    {
        CTraceGraphFooter footer = Open("a.trc").m_pView.m_pFooter;
        int[] ids = { 1214, 1217, 1216, 1050, 1211, 1212, 1215, 1047, 1240 };
        foreach (int id in ids)
        {
            footer.SetDlgItemText(id, "s" + id);
        }
        // UpdateData(1) reads the controls' texts into the string fields, and UpdateData(0) writes
        // the fields back into the controls.
        footer.UpdateData(1);
        Assert.Equal(("s1214", "s1050", "s1240"), (footer.m_strStatus, footer.m_strXYStatus, footer.m_strDistanceStatus));
        Assert.Equal(("s1217", "s1216", "s1047"), (footer.m_strXStatus, footer.m_strYStatus, footer.m_strSpliceLossStatus));
        footer.m_strMarkerLabel = "M2";
        footer.m_strMarkerYStatus = "-3 dB";
        footer.UpdateData(0);
        // Item 1212 keeps "s1212", because its field was loaded from the control and never
        // changed.
        Assert.Equal(("M2", "s1212", "-3 dB"), (Win32.Get(footer.GetDlgItem(1211).m_hWnd).Text, Win32.Get(footer.GetDlgItem(1212).m_hWnd).Text, Win32.Get(footer.GetDlgItem(1215).m_hWnd).Text));
    }
}
