/*
 * Drives the trace part of the program through its windows and documents. Traces are written as
 * trace files of event lines and opened with Program.OpenWindow. The resulting document, view and
 * dialog images are then passed to Module1 routines directly or steered with text commands through
 * Program.Execute. The helpers build files, pick the last window of a type from
 * WindowTemplates.Windows and read or write ints at byte offsets of an image. Run destroys earlier
 * windows first, so Last and Page find the current test's windows, and every test puts Ctrl and
 * Shift back up after setting them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using static Module1;

[Collection("Win32")]
public unsafe class TraceTests
{
    /// <summary>
    /// Writes the lines to a trace file named t.trc through WindowTests.TraceFile and returns its
    /// path.
    /// </summary>
    static string TraceFile(params string[] lines) => WindowTests.TraceFile("t.trc", lines);

    /// <summary>Trace file lines of events starting at the distances, each 5 long.</summary>
    static string[] Events(params double[] starts) => System.Array.ConvertAll(starts, s => System.FormattableString.Invariant($"Event {s} {s + 5} 0 0 N"));

    /// <summary>The document that the program opens for a trace file holding the lines.</summary>
    static CTraceDoc* OpenDoc(params string[] lines) => (CTraceDoc*)Program.OpenWindow(new[] { TraceFile(lines) }).m_pDoc.Get_pTrace.m_nDocument;

    /// <summary>
    /// Opens a document over events at the given starts, each running from s to s + 5; with no
    /// starts, the file holds no lines.
    /// </summary>
    static CTraceDoc* Doc(params double[] starts) => OpenDoc(Events(starts));

    /// <summary>
    /// Finds the child with the given control id under a parent window handle.
    /// </summary>
    static Win32Window Child(int parent, int id) => Win32.Get(Win32.FindChild(parent, id));

    /// <summary>
    /// Slot and Put read and write one int at a byte offset of a native image. They reach fields
    /// that the types do not name.
    /// </summary>
    static int Slot(void* image, int offset) => *(int*)((byte*)image + offset);

    static void Put(void* image, int offset, int value) => *(int*)((byte*)image + offset) = value;

    [Fact]
    public void J14_TraceDocument_ReadsAndWritesTheTraceItHolds()
    {
        // The events run 0 to 5, 10 to 15 and 20 to 25, and the file sets a LossAtDistance of 5.
        CTraceDoc* doc = OpenDoc("Length 20", "LossAtDistance 5", "Event 0 5 0 0 N", "Event 10 15 0 0 N", "Event 20 25 0 0 N");
        // The six cursors of event 1 go in and come out in the same order.
        SetEventCursors(doc, 1, 1, 2, 3, 4, 5, 6);
        var c = new double[6];
        fixed (double* p = c)
        {
            GetEventCursors(doc, 1, p, p + 1, p + 2, p + 3, p + 4, p + 5);
        }
        Assert.Equal(new double[] { 1, 2, 3, 4, 5, 6 }, c);
        // FindEventAtDistance returns the zero-based index of the first event starting past the
        // distance. 0 gives 1, the event at 10; 12 gives 2, the event at 20; 21 gives -1, since no
        // event starts later.
        Assert.Equal(new[] { 1, 2, -1 }, new[] { FindEventAtDistance(doc, 0), FindEventAtDistance(doc, 12), FindEventAtDistance(doc, 21) });
        double loss;
        // The loss at distance 3 is 3 × 5 = 15.
        Assert.Equal(1, GetLossAtDistance(doc, 3, &loss));
        Assert.Equal(15, loss);
    }

    [Fact]
    public void J14_UndefinedResults_BecomeTheCallersValues()
    {
        // none is the value these routines report for an undefined result.
        const double none = -1.23456e+31;
        CTraceDoc* doc = OpenDoc(["Length 20", "EndDistance 9", .. Events(0, 10)]);
        CT6* t = &doc->m_trace;
        double loss = 7, a = 2, b = 3;
        // The file has no LossAtDistance line, so GetLossAtDistance returns 0 and overwrites the
        // caller's 7 with 0.
        Assert.Equal(0, GetLossAtDistance(doc, 3, &loss));
        Assert.Equal(0, loss);
        // Flag 0x4000000 on event 1 makes GetEventLoss return none and GetEventLossOrMaximum
        // return 32767 instead.
        CT6.Event(t, 1)->m_nFlags = 0x4000000;
        Assert.Equal(none, GetEventLoss(doc, 1));
        Assert.Equal(32767, GetEventLossOrMaximum(doc, 1));
        // Only two events exist, and asking for event 5 returns a reflectance of 32.
        Assert.Equal(32, GetEventReflectance(doc, 5));
        Assert.Equal(0, GetEndDistance(doc));
        // gfp returns 0 while m_dResultKbi is unset, and returns 1 with the value once it holds
        // 4.5.
        Assert.Equal(0, gfp(doc, &loss));
        t->m_dResultKbi = 4.5;
        Assert.Equal((1, 4.5), (gfp(doc, &loss), loss));
        // Before any Kbe result, gft returns 0 and zeroes both outputs, so the sum is 0. With Kbe
        // 5, first 4 and second 1, it returns 15 and sets a to 16 and b to 19.
        Assert.Equal(0, gft(doc, 1, 2, 3, &a, &b) + a + b);
        t->m_dResultKbe = 5;
        t->m_dResultKbeFirst = 4;
        t->m_dResultKbeSecond = 1;
        Assert.Equal(new[] { 15d, 16, 19 }, new[] { gft(doc, 1, 2, 3, &a, &b), a, b });
        // gfx is -1 until both inputs are set. It then gives 500 / 100 = 5, m_nResultKbc divided
        // by the int at byte 2768.
        Assert.Equal(-1, gfx(doc));
        Put(doc, 2768, 100);
        t->m_nResultKbc = 500;
        Assert.Equal(5, gfx(doc));
    }

    [Fact]
    public void J14_RefractiveIndexNotice_ShowsOnceWhileTheFlagIsSet()
    {
        CTraceDoc* doc = Doc();
        // The static flag asks for the notice, and shown marks where this test's prompts begin in
        // the shared prompt log.
        showRefractiveIndexNotice = 1;
        int shown = AfxMessageBoxPromptIds.Count;
        SetRefractiveIndex(doc, 1.4682);
        SetRefractiveIndex(doc, 1.47);
        // Two changes of the index show prompt 2240 only once.
        Assert.Equal(new uint[] { 2240 }, AfxMessageBoxPromptIds.GetRange(shown, AfxMessageBoxPromptIds.Count - shown));
        // The flag is set again, but the index is already 1.47, and no second prompt follows.
        showRefractiveIndexNotice = 1;
        SetRefractiveIndex(doc, 1.47);
        Assert.Equal(shown + 1, AfxMessageBoxPromptIds.Count);
        Assert.Equal(1.47, GetRefractiveIndex(doc));
    }

    [Theory]
    [InlineData(2, 5)]
    [InlineData(10, 15)]
    [InlineData(1, 3)]
    public void J14_SaveFormat_MapsTheTableAndSavesInTheDefault(int type, int format)
    {
        // The default format 3 goes into the int at byte 2896. SetSaveFormat maps the type into
        // the int at byte 2900: 2 to 5, 10 to 15 and 1 to 3.
        CTraceDoc* doc = Doc();
        Put(doc, 2896, 3);
        SetSaveFormat(doc, type);
        Assert.Equal(format, Slot(doc, 2900));
        // With the int at byte 72 set to 1, Save puts the format back to the default 3 and clears
        // the modified state.
        Put(doc, 72, 1);
        Save(doc);
        Assert.Equal(3, Slot(doc, 2900));
        Assert.Equal(0, IsModified(doc));
    }

    [Fact]
    public void J14_Save_WritesAFileThatOpensAgain_AMissingFileOpensNoDocument()
    {
        // Three events with codes N, S and >; the second runs 2.5 to 2.6 with loss 0.3 and
        // reflectance -60.
        string path = TraceFile("Range 40", "Event 0 0 0 -50 N", "Event 2.5 2.6 0.3 -60 S", "Event 7 7 0 -14 >");
        // The second path does not exist, so its list element gets no document.
        CTrcElementList traces = Program.OpenWindow(new[] { path, path + "x" }).m_pDoc.m_traceList;
        Assert.Equal(0, traces[1].m_nDocument);
        // The file is deleted first, so the trace read back can only come from what Save writes.
        System.IO.File.Delete(path);
        Save((CTraceDoc*)traces[0].m_nDocument);
        CTraceListFrame frame = Program.OpenWindow(new[] { path });
        var output = new System.IO.StringWriter();
        // Distance 6 finds event 2, the one starting at 7.
        Program.Execute(frame, "FindEventAtDistance 6", output);
        Assert.StartsWith("FindEventAtDistance = 2", output.ToString());
        CTraceDoc* doc = (CTraceDoc*)frame.m_pView.m_pGraph.m_nDocument;
        // The event codes, the range and the second event's loss and reflectance all survive the
        // round trip.
        Assert.Equal(("NS>", 40d, 0.3, -60d), (frame.m_pView.m_pGraph.m_strEventCodes, GetRange(doc), GetEventLoss(doc, 1), GetEventReflectance(doc, 1)));
    }

    [Fact]
    public void J14_TypedOverloads_TakeTheOpenObjectFirstOrTheNamedType()
    {
        // Type fills control 1299 of the open dialog, and OnOK stores 5.5 in m_dPlotStart and
        // hides the dialog.
        CTraceListFrame frame = Run(new[] { 0d, 8 }, "Open CPrintWhatDlg", "Type 1299 5.5", "OnOK");
        CPrintWhatDlg* d = Last<CPrintWhatDlg>(out int h);
        Assert.Equal((5.5, false), (d->m_dPlotStart, Win32.Get(h).Visible));
        var output = new StringWriter();
        // A command naming a type calls the routine on that type: the trace has 2 events, while
        // the object list reached by the second command has none.
        Program.Execute(frame, "CT6.GetEventCount", output);
        Program.Execute(frame, "CObList.GetCount", output);
        Assert.Matches("^CT6.GetEventCount = 2\\s(.|\\s)*CObList.GetCount = 0\\s", output.ToString());
    }

    [Fact]
    public void J14_DisplaySettings_RestoreOnlyTheMaskedFlagsAndTheStoredRange()
    {
        CTraceDoc* from = Doc(), to = Doc();
        // The source has every flag bit set and the target only bit 0. Restoring copies just the
        // bits of mask 204288 and keeps the target's bit 0, giving 204288 | 1.
        Put(from, 2236, -1);
        Put(from, 2520, 7);
        Put(to, 2236, 1);
        SaveDisplaySettings(from);
        RestoreDisplaySettings(to);
        Assert.Equal(204288 | 1, Slot(to, 2236));
        // The int at byte 2520 is copied whole.
        Assert.Equal(7, Slot(to, 2520));
        to->m_trace.m_dRange = 40;
        // StoreRange keeps the range of 40 apart from m_dRange, so changing m_dRange to 80 leaves
        // the stored 40.
        StoreRange(to);
        to->m_trace.m_dRange = 80;
        Assert.Equal(40, GetStoredRange(to));
    }

    [Fact]
    public void J14_GraphSettings_RoundTripThroughTheDocumentInTheEndMode()
    {
        CTraceGraph graph = Program.OpenWindow(new[] { TraceFile() }).m_pView.m_pGraph;
        byte* g = (byte*)graph.m_pThis;
        CTraceDoc* doc = (CTraceDoc*)graph.m_nDocument;
        // The int at byte 240 and the four doubles from byte 120 of the graph are the settings
        // passed to the document.
        Put(g, 240, 4);
        for (int k = 0; k < 4; k++)
        {
            *(double*)(g + 120 + 8 * k) = k + 1;
        }
        // Saving with 4 in the int at byte 240 sets the document's display mode to 3, which reads
        // back as DISPLAY_FROM_END.
        SaveSettingsToDocument((CTraceGraph*)g, null);
        Assert.Equal(3, doc->m_trace.m_nDisplayMode);
        Assert.Equal(_DISPLAY_FROM_MODE.DISPLAY_FROM_END, GetDisplayMode(doc));
        // The graph's copies are cleared before loading, so the 4 and the values 1 to 4 read back
        // can only come from the document.
        new System.Span<byte>(g + 120, 32).Clear();
        Put(g, 240, 0);
        LoadSettingsFromDocument((CTraceGraph*)g);
        Assert.Equal(4, Slot(g, 240));
        Assert.Equal(new[] { 1d, 2, 3, 4 }, new[] { *(double*)(g + 120), *(double*)(g + 128), *(double*)(g + 136), *(double*)(g + 144) });
    }

    /// <summary>
    /// Events span 0 to 5, 10 to 15 and 20 to 25. A range that only touches an event at its ends
    /// passes, and 14 to 16 overlaps 10 to 15 and fails. The event being edited, index 0 or 1, is
    /// not checked against itself, and with the save flag 0 nothing is checked.
    /// </summary>
    [Theory]
    [InlineData(15, 20, 0, 1, false)]
    [InlineData(14, 16, 0, 1, true)]
    [InlineData(10, 15, 1, 1, false)]
    [InlineData(1, 2, 0, 1, false)]
    [InlineData(14, 16, 0, 0, false)]
    public void J14_EventOverlap_FailsOnHalfOpenOverlapsOfOtherEvents(double from, double to, int nEvent, int save, bool fails)
    {
        CTraceDoc* doc = Doc(0, 10, 20);
        var dx = new CDataExchange(null, save);
        int shown = AfxMessageBoxPromptIds.Count;
        // A failure surfaces as a CUserException after prompt 1072; when nothing fails, no prompt
        // is read.
        bool failed = Record.Exception(() => DDV_EventOverlap((CDataExchange*)dx.m_pThis, from, to, nEvent, doc)) is CUserException;
        Assert.Equal(fails, failed);
        Assert.Equal(fails ? 1072u : 0u, failed ? AfxMessageBoxPromptIds[shown] : 0u);
    }

    [Fact]
    public void J15_TraceListView_CollectsAndFindsTheSelectedTraces()
    {
        // A window opened with no files has no items.
        Assert.Equal(0, HasItems((CTraceListView*)Program.OpenWindow(new string[0]).m_pListView.m_pThis));
        CTraceListFrame frame = Program.OpenWindow(new[] { "a", "b", "c" });
        CTraceListView* v = (CTraceListView*)frame.m_pListView.m_pThis;
        var e = new CTrcListElement*[3];
        for (int i = 0; i < 3; i++)
        {
            e[i] = (CTrcListElement*)frame.m_pDoc.m_traceList[i].m_pThis;
            // Rows 0 and 2 get the list-view selected state bit 2, and row 1 has it cleared.
            SetItemState((CListCtrl*)v, i, i != 1 ? 2u : 0u, 2u);
        }
        var list = new CObList();
        // The two selected elements go into the object list, and the last of them, e[2], sits in
        // the node reached through byte 8 of the list.
        GetSelectedElements(v, (CObList*)list.m_pThis);
        Assert.Equal(2, list.m_nCount);
        Assert.Equal((int)e[2], Slot((void*)Slot((void*)list.m_pThis, 8), 8));
        // FindElement gives an element's row, or -1 for null. GetElement returns null for rows -1
        // and 3, both outside the three rows.
        Assert.Equal(new[] { 1, 2, 1, -1 }, new[] { HasItems(v), GetSelectedCount(v), FindElement(v, e[1]), FindElement(v, null) });
        Assert.True(GetElement(v, 1) == e[1] && GetElement(v, -1) == null && GetElement(v, 3) == null);
        SelectAll(v);
        Assert.Equal(3, GetSelectedCount(v));
        // listViewSetupDone is cleared first, so the 1 afterwards comes from this OnCreate call,
        // which returns 0.
        listViewSetupDone = 0;
        Assert.Equal(0, OnCreate(v, null));
        Assert.Equal(1, listViewSetupDone);
    }

    [Fact]
    public void J15_CloseIfMarked_ClosesOnlyTheFrameOfAMarkedTrace()
    {
        // The frame's view reaches the document through its int at byte 116, and the document's
        // int at byte 56 is 1 while the frame is open.
        CTraceListFrame list = Run([0], "Open CTraceFrame");
        var (_, frame, hFrame) = WindowTemplates.Windows.FindLast(w => w.Type == typeof(CTraceFrame));
        byte* view = (byte*)GetActiveView((CFrameWnd*)frame);
        CTraceDoc* doc = (CTraceDoc*)Slot(view, 116);
        Assert.Equal(1, Slot(doc, 56));
        // The trace is not marked yet, so CloseIfMarked leaves the frame open.
        CloseIfMarked((CTraceFrame*)frame);
        Assert.NotNull(Win32.Get(hFrame));
        // Writing 1 at byte 8 of the trace's list element marks it. The next call then destroys
        // the frame and clears both links.
        Put((void*)list.m_pDoc.m_traceList[0].m_pThis, 8, 1);
        CloseIfMarked((CTraceFrame*)frame);
        Assert.Null(Win32.Get(hFrame));
        Assert.Equal(new[] { 0, 0 }, new[] { Slot(view, 116), Slot(doc, 56) });
    }

    [Fact]
    public void J15_TraceDisplay_ClampsTheEventItHandsOutAndFindsEvents()
    {
        CTraceDisplay* d = (CTraceDisplay*)new CTraceDisplay().m_pThis;
        var events = new CEventDisplay*[3];
        for (int i = 0; i < 3; i++)
        {
            // Each event display is a 16-byte image added to the list at byte 128 of the trace
            // display.
            events[i] = (CEventDisplay*)@new(16);
            AddTail((CPtrList*)((byte*)d + 128), events[i]);
        }
        // Index 0 gives null, and 1 gives the first display and marks only that one in use. Index
        // 9, past the three, is clamped to the last.
        Assert.True(GetEventDisplay(d, 0) == null);
        Assert.True(GetEventDisplay(d, 1) == events[0] && events[0]->m_bInUse == 1 && events[1]->m_bInUse == 0);
        Assert.True(GetEventDisplay(d, 9) == events[2]);
        // FindEvent returns the list node, whose int at byte 8 is the display; an object that is
        // not in the list gives null.
        Assert.Equal((int)events[1], Slot(FindEvent(d, events[1]), 8));
        Assert.True(FindEvent(d, (CEventDisplay*)d) == null);
    }

    [Fact]
    public void J15_FrameRoutines_ReachTheViewAsTheFrameHandlersDo()
    {
        CTraceListFrame frame = Program.OpenWindow(new[] { "a.trc", "b.trc" });
        CTraceListFrame* f = (CTraceListFrame*)frame.m_pThis;
        CTraceGraph graph = frame.m_pView.m_pGraph;
        // The frame handlers pass through to the graph, so next and previous trace step the
        // current trace from 0 to 1 and back.
        OnNextTrace(f);
        Assert.Equal(1, graph.m_nCurrentTrace);
        OnPrevTrace(f);
        Assert.Equal(0, graph.m_nCurrentTrace);
        var ui = new CCmdUI();
        // The grid check is read before and after OnViewGrid, which flips it from whatever it was.
        OnUpdateViewGrid(f, (CCmdUI*)ui.m_pThis);
        int grid = ui.m_nCheck;
        OnViewGrid(f);
        OnUpdateViewGrid(f, (CCmdUI*)ui.m_pThis);
        Assert.Equal(1 - grid, ui.m_nCheck);
        // Insert mode sets the graph's event mode and shows as a radio mark.
        OnModeInsert(f);
        OnUpdateModeInsert(f, (CCmdUI*)ui.m_pThis);
        Assert.Equal(EventMode.Insert, GetEventMode(graph));
        Assert.Equal(1, ui.m_bRadio);
    }

    /// <summary>The trace-list window over a trace file with events from each km to km + 5, after the start's commands (other tests' windows closed first).</summary>
    static CTraceListFrame Run(double[] starts, params string[] commands)
    {
        // Every open window is destroyed first, so later lookups by type find only this run's
        // windows.
        WindowTemplates.Windows.ForEach(w => Win32.DestroyWindow(w.hWnd));
        CTraceListFrame frame = Program.OpenWindow(new[] { TraceFile(Events(starts)) });
        foreach (string command in commands)
        {
            // Command output is discarded; the tests read their results from images and windows.
            Program.Execute(frame, command, TextWriter.Null);
        }
        return frame;
    }

    /// <summary>The window of type T opened last.</summary>
    static T* Last<T>(out int hWnd) where T : unmanaged
    {
        // FindLast takes the window of exactly type T opened most recently; the helper returns its
        // image pointer and its handle.
        var w = WindowTemplates.Windows.FindLast(o => o.Type == typeof(T));
        hWnd = w.hWnd;
        return (T*)w.Image;
    }

    /// <summary>The analysis page of the trace view opened last.</summary>
    static CAnalysisPage* Page() => (CAnalysisPage*)Slot(Last<CTraceView>(out _), 196);

    /// <summary>Sets Ctrl and Shift down (1) or up (0).</summary>
    static void Keys(int ctrl, int shift)
    {
        // 0x8000 is the high bit that marks a key as down in the key state, and 17 and 16 are the
        // virtual-key codes of Ctrl and Shift.
        Win32.SetKeyState(17, ctrl * 0x8000);
        Win32.SetKeyState(16, shift * 0x8000);
    }

    static int Key(CTraceView* view, uint message, int key, byte* page = null)
    {
        var msg = new tagMSG { message = message, wParam = (uint)key };
        // Without a page, the message goes through the view's PreTranslateMessage; with a page, it
        // goes through HandlePageKey for that page dialog.
        return page == null ? PreTranslateMessage(view, &msg) : HandlePageKey(view, &msg, (CDialog*)page);
    }

    [Fact]
    public void J16_TraceViewPages_SwitchAndCtrlTabWraps()
    {
        CTraceListFrame frame = Run([0], "Open CTraceView");
        CTraceView* v = Last<CTraceView>(out int hView);
        // Control 1071 is the tab control, and each page's window handle is its int at byte 32.
        // The view holds the first page at byte 192 and the analysis page at byte 196.
        int tab = Win32.FindChild(hView, 1071), first = Slot((void*)Slot(v, 192), 32), analysis = Slot((void*)Slot(v, 196), 32);
        Assert.True(Win32.Get(first).Visible && !Win32.Get(analysis).Visible);
        SelectPage(v, (PageIndex)1);
        Assert.False(Win32.Get(first).Visible);
        // Selecting page 1 records 1 at byte 308, selects tab 1 and gives the analysis page focus.
        Assert.Equal(new[] { 1, 1, analysis }, new[] { Slot(v, 308), Win32.Get(tab).CurSel, Win32.Focus });
        Keys(1, 0);
        // Ctrl+Tab on the last page wraps to page 0, whose page becomes the one held at byte 304.
        Program.Execute(frame, "Key 9", TextWriter.Null);
        Keys(0, 0);
        Assert.Equal(new[] { 0, first }, new[] { Slot(v, 308), Slot((void*)Slot(v, 304), 32) });
    }

    /// <summary>
    /// Message 256 is a key press and 257 a key release; key 9 is Tab, 33 Page Up, 34 Page Down and
    /// 65 A. With two pages, Ctrl+Tab and Ctrl+Page Up from page 0 and Ctrl+Page Down from page 1
    /// all land on the other page. Without Ctrl, with A, or on a release, the key is not taken and
    /// the page stays.
    /// </summary>
    [Theory]
    [InlineData(0, 256, 9, 1, 1, 1, 1)]
    [InlineData(0, 256, 33, 1, 0, 1, 1)]
    [InlineData(1, 256, 34, 1, 0, 1, 0)]
    [InlineData(1, 256, 34, 0, 0, 0, 1)]
    [InlineData(1, 256, 65, 1, 0, 0, 1)]
    [InlineData(1, 257, 9, 1, 0, 0, 1)]
    public void J16_PageKeys_SwitchOnlyWithCtrlAndWrap(int start, int message, int key, int ctrl, int shift, int result, int page)
    {
        Run([0], "Open CTraceView");
        CTraceView* v = Last<CTraceView>(out _);
        SelectPage(v, (PageIndex)start);
        Keys(ctrl, shift);
        int handled = Key(v, (uint)message, key);
        Keys(0, 0);
        Assert.Equal(new[] { result, page }, new[] { handled, Slot(v, 308) });
    }

    [Fact]
    public void J16_TabInAPage_IsTakenOnlyWhenItWrapsPastTheFirstStop()
    {
        Run([0], "Open CTraceView");
        CTraceView* v = Last<CTraceView>(out int hView);
        byte* page = (byte*)Page();
        // Controls 1109 and 1102 are the first and last tab stops of the analysis page.
        int tab = Win32.FindChild(hView, 1071), first = Win32.FindChild(Slot(page, 32), 1109), last = Win32.FindChild(Slot(page, 32), 1102);
        SelectPage(v, (PageIndex)1);
        Win32.SetFocus(last);
        // Tab on the last stop wraps: the view takes the key and moves focus to the tab control.
        Assert.Equal(1, Key(v, 256, 9, page));
        Assert.Equal(tab, Win32.Focus);
        Win32.SetFocus(first);
        // Tab on the first stop is left to the dialog, but Shift+Tab from there wraps back out and
        // is taken.
        Assert.Equal(0, Key(v, 256, 9, page));
        Keys(0, 1);
        Assert.Equal(1, Key(v, 256, 9, page));
        Keys(0, 0);
        // Switching pages while the tab control has focus leaves focus on it.
        Win32.SetFocus(tab);
        SelectPage(v, 0);
        Assert.Equal(tab, Win32.Focus);
    }

    [Fact]
    public void J16_ViewCommands_GoToTheActiveOrAnalysisPage()
    {
        Run([0, 10], "Open CTraceView");
        CTraceView* v = Last<CTraceView>(out _);
        Win32Window list = Win32.Get(Slot(Page(), 800));
        // The first page has no default button, so OnGetDefID returns 0. On the analysis page it
        // returns the default id 1103 with DC_HASDEFID in the high word.
        Assert.Equal(0, OnGetDefID(v, 0, 0));
        SelectPage(v, (PageIndex)1);
        Win32.Get(Slot(Page(), 32)).DefaultId = 1103;
        Assert.Equal(1103 | (DC_HASDEFID << 16), OnGetDefID(v, 0, 0));
        // The list is emptied and refilled by OnEventRefresh. Row 0 holds event 1, the one at 10,
        // because the list does not show event 0.
        list.Items.Clear();
        OnEventRefresh(v);
        list.CurSel = 0;
        OnEventEdit(v);
        Assert.Equal((1, 10d), (Last<CEditEvent>(out _)->m_nEvent, Last<CEditEvent>(out _)->m_dStart));
        // OnEventInsert opens an editor for a new event numbered 0, and OnEventDelete then removes
        // the selected row, the only one.
        OnEventInsert(v);
        Assert.Equal(0, Last<CEditEvent>(out _)->m_nEvent);
        OnEventDelete(v);
        Assert.Empty(list.Items);
    }

    [Fact]
    public void J17_AnalysisPage_SelectsTheEventItIsSetClamped()
    {
        // Six events make five rows because event 0 is not listed, so row r shows event r + 1.
        Run([0, 10, 20, 30, 40, 50], "Open CTraceView", "Open CEventWindow", "AttachOwner");
        CAnalysisPage* page = Page();
        Win32Window list = Win32.Get(Slot(page, 800));
        Assert.Equal(0, HasSelection(page));
        RefreshAndSelect(page, 3);
        // Event 3 selects row 2, and the int at byte 156 stays 0.
        Assert.Equal(new[] { 2, 1, 0 }, new[] { list.CurSel, HasSelection(page), Slot(page, 156) });
        // Event 9 is clamped to the last row, 4, and -3 to row 0.
        RefreshAndSelect(page, 9);
        Assert.Equal(4, list.CurSel);
        SelectEvent(page, -3);
        Assert.Equal(0, list.CurSel);
        CEventWindow* w = Last<CEventWindow>(out _);
        // AttachOwner stores the page in the window's int at byte 208.
        Assert.Equal((int)page, Slot(w, 208));
        // From row 0, two forward steps and one back leave row 1, and the rebuild, recalculation
        // and show calls keep that selection. With the second argument 1, the steps jump to row 4
        // and back to row 0.
        GotoEvent(w, 0, 0);
        GotoEvent(w, 0, 0);
        GotoEvent(w, 1, 0);
        ReconstructTrace(w);
        RecalcEvents(w);
        ShowEvents(w);
        Assert.Equal(1, list.CurSel);
        GotoEvent(w, 0, 1);
        int last = list.CurSel;
        GotoEvent(w, 1, 1);
        Assert.Equal((4, 0), (last, list.CurSel));
        // A trace whose only event is event 0 lists no rows, so selecting event 2 selects nothing.
        Run([0], "Open CTraceView");
        SelectEvent(Page(), 2);
        Assert.Equal(0, HasSelection(Page()));
    }

    [Theory]
    [InlineData(0, 20)]
    [InlineData(1, 36)]
    public void J17_MeasureItem_DoublesAFlaggedEntry(int flag, int height)
    {
        Run([0], "Open CTraceView");
        // The page's base item height of 16 goes into the int at byte 172.
        Put(Page(), 172, 16);
        byte* entry = (byte*)@new(204);
        *(ushort*)(entry + 200) = (ushort)flag;
        // The measure struct is six ints, with itemHeight at index 4 and itemData at index 5.
        // itemData points 8 bytes into the entry, whose ushort at byte 200 is the flag.
        int* measure = stackalloc int[6];
        measure[5] = (int)(entry + 8);
        OnMeasureItem(Page(), 1109, (tagMEASUREITEMSTRUCT*)measure);
        // An unflagged entry measures 16 + 4 = 20, and a flagged one 2 × 16 + 4 = 36.
        Assert.Equal(height, measure[4]);
    }

    [Fact]
    public void J17_ListKeys_InsertOpensTheEditorDeleteTakesTheEventOut()
    {
        Run([0, 10, 20], "Open CTraceView");
        CAnalysisPage* page = Page();
        Win32Window list = Win32.Get(Slot(page, 800));
        int open = WindowTemplates.Windows.Count;
        // Key 65, A, returns -1 and opens no window.
        Assert.Equal(-1, OnVKeyToItem(page, 65, null, 0));
        Assert.Equal(open, WindowTemplates.Windows.Count);
        // Insert, key 45, opens an editor for a new event, numbered 0.
        Assert.Equal(-1, OnVKeyToItem(page, 45, null, 0));
        Assert.Equal((open + 1, 0), (WindowTemplates.Windows.Count, Last<CEditEvent>(out _)->m_nEvent));
        // Event 1, the one at 10, is selected, and Delete, key 46, removes it, leaving only the
        // event at 20.
        RefreshAndSelect(page, 1);
        Assert.Equal(-1, OnVKeyToItem(page, 46, null, 0));
        Assert.Equal(new[] { "20 25 0 0" }, list.Items.ConvertAll(i => i.Text));
    }

    [Fact]
    public void J17_EditEvent_StoresTheEventInItsPlaceUnlessItOverlapsAnother()
    {
        // A new event from 12 to 16 overlaps 10 to 15, so saving it shows prompt 1072 and the list
        // keeps its two rows.
        CTraceListFrame frame = Run([0, 10, 30], "Open CTraceView", "OnEventInsert", "Type 1123 12", "Type 1124 16", "EditEventOK");
        Win32Window list = Win32.Get(Slot(Page(), 800));
        Assert.Equal(1072u, AfxMessageBoxPromptIds[^1]);
        Assert.Equal(2, list.Items.Count);
        // 20 to 25 is added and then edited. An end of 31 overlaps the event at 30 and is refused,
        // while an end of 30 only touches it and is kept.
        foreach (string command in new[] { "Type 1123 20", "Type 1124 25", "EditEventOK", "OnEventEdit", "Type 1124 31", "EditEventOK", "Type 1124 30", "EditEventOK" })
        {
            Program.Execute(frame, command, TextWriter.Null);
        }
        Assert.Equal(new[] { "10 15 0 0", "20 30 0 0", "30 35 0 0" }, list.Items.ConvertAll(i => i.Text));
        // The edited event stays selected in row 1.
        Assert.Equal(1, list.CurSel);
        // Moving the event to 40 to 41 re-sorts the rows by start.
        foreach (string command in new[] { "OnEventEdit", "Type 1123 40", "Type 1124 41", "EditEventOK" })
        {
            Program.Execute(frame, command, TextWriter.Null);
        }
        Assert.Equal(new[] { "10 15 0 0", "30 35 0 0", "40 41 0 0" }, list.Items.ConvertAll(i => i.Text));
        // The trace already holds CT6.MaxEvents events, so inserting one more leaves the count at
        // the maximum.
        frame = Run(Enumerable.Range(0, CT6.MaxEvents).Select(i => i * 10d).ToArray(), "Open CTraceView", "OnEventInsert", "Type 1123 636", "Type 1124 637", "EditEventOK");
        Assert.Equal(CT6.MaxEvents, frame.m_pView.m_pGraph.CurrentTrace->m_nEvents);
    }

    [Fact]
    public void J17_EventWindow_ShowsAnEventAndMinusOneClearsIt()
    {
        // The editor stores an event from 8 to 8.5 with 0.35 and -40, and the event window then
        // shows event 1.
        Run([0], "Open CEditEvent", "Type 1123 8", "Type 1124 8.5", "Type 1112 0.35", "Type 1111 -40", "EditEventOK", "Open CEventWindow", "SetCurrentEvent 1 255");
        CEventWindow* w = Last<CEventWindow>(out int h);
        Assert.Equal(new[] { "8", "8.5", "0.35", "-40" }, System.Array.ConvertAll(new[] { 1123, 1124, 1112, 1111 }, id => Child(h, id).Text));
        Assert.True(Enabled(h, 1116) && Enabled(h, 1112));
        // Event -1 empties the fields and disables the buttons.
        SetCurrentEvent(w, null, -1, 0);
        Assert.Equal("", Child(h, 1123).Text);
        Assert.False(Enabled(h, 1116) || Enabled(h, 1112) || Enabled(h, 1104));
    }

    /// <summary>
    /// True when the child with that id under the window is enabled.
    /// </summary>
    static bool Enabled(int hWnd, int id) => Child(hWnd, id).Enabled;

    [Fact]
    public void J17_EventWindow_StepsThroughTheOwnersEvents()
    {
        CTraceListFrame frame = Run([0, 10, 20, 30], "Open CEventWindow", "AttachOwner");
        CTraceGraph graph = frame.m_pView.m_pGraph;
        CEventWindow* w = Last<CEventWindow>(out int h);
        // Two steps from the start reach event 2. Focus goes to button 1118, which gets the
        // default-button style bit 1.
        OnNextEvent(w);
        OnNextEvent(w);
        Assert.Equal(new[] { 2, Win32.FindChild(h, 1118), 1 }, new[] { graph.m_nCurrentEvent, Win32.Focus, (int)(Child(h, 1118).Style & 1) });
        OnPreviousEvent(w);
        Assert.Equal(1, graph.m_nCurrentEvent);
        var keys = new List<int>();
        // Each message is 260, a system key press, or 256, a key press, with the keys right,
        // Escape, A, left, End, Home and Tab. Right moves to event 2, Escape is taken without
        // moving and A is not taken. Left goes back to 1, End goes to 3 and Home to 1, and Tab is
        // taken.
        foreach (var (message, key) in new[] { (260, 39), (256, 27), (260, 65), (260, 37), (260, 35), (260, 36), (256, 9) })
        {
            var msg = new tagMSG { message = (uint)message, wParam = (uint)key };
            keys.Add(PreTranslateMessage(w, &msg));
            keys.Add(graph.m_nCurrentEvent);
        }
        Assert.Equal(new[] { 1, 2, 1, 2, 0, 2, 1, 1, 1, 3, 1, 1, 1, 1 }, keys);
        Assert.Equal(Win32.FindChild(h, 1118), Win32.Focus);
        // DetachOwner clears the two links and sets the int at byte 216 to -1; a right arrow is
        // still taken afterwards.
        DetachOwner(w);
        Assert.Equal(new[] { 0, 0, -1 }, new[] { Slot(w, 200), Slot(w, 208), Slot(w, 216) });
        var right = new tagMSG { message = 260, wParam = 39 };
        Assert.Equal(1, PreTranslateMessage(w, &right));
    }

    [Fact]
    public void J17_EventWindow_PlacesTheMarkerAndMovesFocusOffDisabledButtons()
    {
        Run([0], "Open CEventWindow");
        CEventWindow* w = Last<CEventWindow>(out int h);
        // Buttons 1103 and 1179 follow the flag. Disabling them while 1103 has focus moves focus
        // to 1120.
        EnableButtons(w, 1);
        Assert.True(Enabled(h, 1103) && Enabled(h, 1179));
        Win32.SetFocus(Win32.FindChild(h, 1103));
        EnableButtons(w, 0);
        Assert.False(Enabled(h, 1103) || Enabled(h, 1179));
        Assert.Equal(Win32.FindChild(h, 1120), Win32.Focus);
        // OnInitDialog places a 10 by 10 marker beside control 1120. The control's left of 100
        // gives the marker a right edge of 97 and a left edge of 87, and its top of 10 gives a
        // span of 10 to 20.
        Child(h, 1120).Rect = new tagRECT { left = 100, top = 10, right = 150, bottom = 30 };
        OnInitDialog(w);
        Assert.Equal(new[] { 87, 10, 97, 20 }, new[] { Slot(w, 224), Slot(w, 228), Slot(w, 232), Slot(w, 236) });
        // DelayShow with 0 clears eventWindowInUse and hides the window.
        eventWindowInUse = 1;
        DelayShow(w, 0);
        Assert.Equal(0, eventWindowInUse);
        Assert.False(Win32.Get(h).Visible);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void J17_EditEvent_ShowsTheControlsOfTheComboType(int type, bool all)
    {
        // Pick selects combo row type − 1 in control 1105, and OnSelchangeType stores the type at
        // byte 392.
        Run([0], "Open CEditEvent", $"Pick 1105 {type - 1}");
        CEditEvent* edit = Last<CEditEvent>(out int h);
        OnSelchangeType(edit);
        Assert.Equal(type, Slot(edit, 392));
        // Type 1 shows all four fields, while type 2 hides 1112 and 1111 and keeps the start and
        // end.
        Assert.Equal(new[] { true, true, all, all }, System.Array.ConvertAll(new[] { 1123, 1124, 1112, 1111 }, id => Child(h, id).Visible));
    }
}
