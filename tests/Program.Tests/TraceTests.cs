using System.Collections.Generic;
using Xunit;
using static Module1;

[Collection("Win32")]
public unsafe class TraceTests
{
    static string TraceFile(params string[] lines) => WindowTests.TraceFile("t.trc", lines);

    /// <summary>Trace file lines of events starting at the distances, each 5 long.</summary>
    static string[] Events(params double[] starts) => System.Array.ConvertAll(starts, s => System.FormattableString.Invariant($"Event {s} {s + 5} 0 0 N"));

    /// <summary>The document that the program opens for a trace file holding the lines.</summary>
    static CTraceDoc* OpenDoc(params string[] lines) => (CTraceDoc*)Program.OpenWindow(new[] { TraceFile(lines) }).m_pDoc.Get_pTrace.m_nDocument;

    static CTraceDoc* Doc(params double[] starts) => OpenDoc(Events(starts));

    static int Wnd(int parent, int id, uint style = WS_VISIBLE | WS_TABSTOP, string cls = "Button") => Win32.Create(cls, "", style, parent, id);

    static Win32Window Child(int parent, int id) => Win32.Get(Win32.FindChild(parent, id));

    /// <summary>A native image of the size with the window handle at +32.</summary>
    static byte* Image(int size, int hWnd)
    {
        byte* p = (byte*)@new((uint)size);
        Put(p, 32, hWnd);
        return p;
    }

    static int Slot(void* image, int offset) => *(int*)((byte*)image + offset);

    static void Put(void* image, int offset, int value) => *(int*)((byte*)image + offset) = value;

    [Fact]
    public void J14_TraceDocument_ReadsAndWritesTheTraceItHolds()
    {
        CTraceDoc* doc = OpenDoc("Length 20", "Event 0 5 0 0 N", "Event 10 15 0 0 N", "Event 20 25 0 0 N");
        SetEventCursors(doc, 1, 1, 2, 3, 4, 5, 6);
        var c = new double[6];
        fixed (double* p = c)
        {
            GetEventCursors(doc, 1, p, p + 1, p + 2, p + 3, p + 4, p + 5);
        }
        Assert.Equal(new double[] { 1, 2, 3, 4, 5, 6 }, c);
        Assert.Equal(new[] { 1, 2, -1 }, new[] { FindEventAtDistance(doc, 0), FindEventAtDistance(doc, 12), FindEventAtDistance(doc, 21) });
        doc->m_trace.m_dLossAtDistance = 5;
        double loss;
        Assert.Equal(1, GetLossAtDistance(doc, 3, &loss));
        Assert.Equal(15, loss);
    }

    [Fact]
    public void J14_UndefinedResults_BecomeTheCallersValues()
    {
        const double none = -1.23456e+31;
        CTraceDoc* doc = Doc(0, 10);
        CT6* t = &doc->m_trace;
        t->m_dLength = 20;
        t->m_dLossAtDistance = none;
        double loss = 7, a = 2, b = 3;
        Assert.Equal(0, GetLossAtDistance(doc, 3, &loss));
        Assert.Equal(0, loss);
        CT6.Event(t, 1)->m_nFlags = 0x4000000;
        Assert.Equal(none, GetEventLoss(doc, 1));
        Assert.Equal(32767, GetEventLossOrMaximum(doc, 1));
        Assert.Equal(32, GetEventReflectance(doc, 5));
        t->m_dEndDistance = 9;
        Assert.Equal(0, GetEndDistance(doc));
        t->m_dResultKbi = none;
        Assert.Equal(0, gfp(doc, &loss));
        t->m_dResultKbe = none;
        Assert.Equal(0, gft(doc, 1, 2, 3, &a, &b) + a + b);
        t->m_dResultKbe = 5;
        t->m_dResultKbeFirst = 4;
        t->m_dResultKbeSecond = 1;
        Assert.Equal(new[] { 15d, 16, 19 }, new[] { gft(doc, 1, 2, 3, &a, &b), a, b });
        t->m_nResultKbc = 65535;
        Put(doc, 2768, 100);
        Assert.Equal(-1, gfx(doc));
        t->m_nResultKbc = 500;
        Assert.Equal(5, gfx(doc));
    }

    [Fact]
    public void J14_RefractiveIndexNotice_ShowsOnceWhileTheFlagIsSet()
    {
        CTraceDoc* doc = Doc();
        esf = 1;
        int shown = AfxMessageBoxPromptIds.Count;
        SetRefractiveIndex(doc, 1.4682);
        SetRefractiveIndex(doc, 1.47);
        Assert.Equal(new uint[] { 2240 }, AfxMessageBoxPromptIds.GetRange(shown, AfxMessageBoxPromptIds.Count - shown));
        esf = 1;
        SetRefractiveIndex(doc, 1.47);
        Assert.Equal(shown + 1, AfxMessageBoxPromptIds.Count);
        Assert.Equal(1.47, GetRefractiveIndex(doc));
    }

    [Theory]
    [InlineData(2, 5)]
    [InlineData(10, 15)]
    [InlineData(1, 3)]
    [InlineData(11, 3)]
    public void J14_SaveFormat_MapsTheTableAndSavesInTheDefault(int type, int format)
    {
        CTraceDoc* doc = Doc();
        Put(doc, 2896, 3);
        SetSaveFormat(doc, type);
        Assert.Equal(format, Slot(doc, 2900));
        Put(doc, 72, 1);
        Save(doc);
        Assert.Equal(3, Slot(doc, 2900));
        Assert.Equal(0, IsModified(doc));
    }

    [Fact]
    public void J14_Save_WritesAFileThatOpensAgain_AMissingFileOpensNoDocument()
    {
        string path = TraceFile("Range 40", "Event 0 0 0 -50 N", "Event 2.5 2.6 0.3 -60 S", "Event 7 7 0 -14 >");
        CTrcElementList traces = Program.OpenWindow(new[] { path, path + "x" }).m_pDoc.m_traceList;
        Assert.Equal(0, traces[1].m_nDocument);
        System.IO.File.Delete(path);
        Save((CTraceDoc*)traces[0].m_nDocument);
        CTraceListFrame frame = Program.OpenWindow(new[] { path });
        var output = new System.IO.StringWriter();
        Program.Execute(frame, "FindEventAtDistance 6", output);
        Assert.StartsWith("FindEventAtDistance = 2", output.ToString());
        CTraceDoc* doc = (CTraceDoc*)frame.m_pView.m_pGraph.m_nDocument;
        Assert.Equal(("NS>", 40d, 0.3, -60d), (frame.m_pView.m_pGraph.m_strEventCodes, GetRange(doc), GetEventLoss(doc, 1), GetEventReflectance(doc, 1)));
    }

    [Fact]
    public void J14_DisplaySettings_RestoreOnlyTheMaskedFlagsAndTheStoredRange()
    {
        CTraceDoc* from = Doc(), to = Doc();
        Put(from, 2236, -1);
        Put(from, 2520, 7);
        Put(to, 2236, 1);
        SaveDisplaySettings(from);
        RestoreDisplaySettings(to);
        Assert.Equal(204288 | 1, Slot(to, 2236));
        Assert.Equal(7, Slot(to, 2520));
        to->m_trace.m_dRange = 40;
        StoreRange(to);
        to->m_trace.m_dRange = 80;
        Assert.Equal(40, GetStoredRange(to));
    }

    [Fact]
    public void J14_GraphSettings_RoundTripThroughTheDocumentInTheEndMode()
    {
        var graph = new CTraceGraph();
        byte* g = (byte*)graph.m_pThis;
        CTraceDoc* doc = Doc();
        Put(g, 152, (int)doc);
        Put(g, 240, 4);
        for (int k = 0; k < 4; k++)
        {
            *(double*)(g + 120 + 8 * k) = k + 1;
        }
        SaveSettingsToDocument((CTraceGraph*)g, null);
        Assert.Equal(3, doc->m_trace.m_nDisplayMode);
        Assert.Equal(_DISPLAY_FROM_MODE.DISPLAY_FROM_END, GetDisplayMode(doc));
        new System.Span<byte>(g + 120, 32).Clear();
        Put(g, 240, 0);
        LoadSettingsFromDocument((CTraceGraph*)g);
        Assert.Equal(4, Slot(g, 240));
        Assert.Equal(new[] { 1d, 2, 3, 4 }, new[] { *(double*)(g + 120), *(double*)(g + 128), *(double*)(g + 136), *(double*)(g + 144) });
    }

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
        bool failed = Record.Exception(() => DDV_EventOverlap((CDataExchange*)dx.m_pThis, from, to, nEvent, doc)) is CUserException;
        Assert.Equal(fails, failed);
        Assert.Equal(fails ? 1072u : 0u, failed ? AfxMessageBoxPromptIds[shown] : 0u);
    }

    [Fact]
    public void J15_TraceListView_CollectsAndFindsTheSelectedTraces()
    {
        var view = new CTraceListView();
        view.Attach(Wnd(0, 0, WS_VISIBLE, "SysListView32"));
        CTraceListView* v = (CTraceListView*)view.m_pThis;
        Assert.Equal(0, jrs(v));
        var e = new CTrcListElement*[3];
        for (int i = 0; i < 3; i++)
        {
            e[i] = (CTrcListElement*)new CTrcListElement("a", 0).m_pThis;
            Win32.Get(view.m_hWnd).Items.Add(new Win32ListItem { Data = (int)e[i], Selected = i != 1 });
        }
        var list = new CObList();
        jrj(v, (CObList*)list.m_pThis);
        Assert.Equal(2, list.m_nCount);
        Assert.Equal((int)e[2], Slot((void*)Slot((void*)list.m_pThis, 8), 8));
        Assert.Equal(new[] { 1, 2, 1, -1 }, new[] { jrs(v), jru(v), jrv(v, e[1]), jrv(v, null) });
        Assert.True(jrw(v, 1) == e[1] && jrw(v, -1) == null && jrw(v, 3) == null);
        jrk(v);
        Assert.Equal(3, jru(v));
        fqo = 0;
        Assert.Equal(0, jrx(v, null));
        Assert.Equal(1, fqo);
    }

    [Fact]
    public void J15_CloseIfMarked_ClosesOnlyTheFrameOfAMarkedTraceWithADocument()
    {
        int hFrame = Wnd(0, 0, WS_VISIBLE, "MDIChild");
        byte* frame = Image(288, hFrame);
        byte* view = Image(312, Wnd(hFrame, 0, WS_VISIBLE, "view"));
        CTraceDoc* doc = Doc();
        kky((CPtrList*)((byte*)doc + 44), view);
        Put(view, 116, (int)doc);
        SetActiveView((CFrameWnd*)frame, (CView*)view);
        var element = new CTrcListElement("a", 0);
        Put((void*)element.m_pThis, 8, 1);
        Put(frame, 280, (int)element.m_pThis);
        Put(frame, 284, 0x1234);
        CloseIfMarked((CTraceFrame*)frame);
        element.m_nDocument = (int)doc;
        Put((void*)element.m_pThis, 8, 0);
        CloseIfMarked((CTraceFrame*)frame);
        Assert.NotNull(Win32.Get(hFrame));
        Put((void*)element.m_pThis, 8, 1);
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
            events[i] = (CEventDisplay*)@new(16);
            kky((CPtrList*)((byte*)d + 128), events[i]);
        }
        Assert.True(GetEventDisplay(d, 0) == null);
        Assert.True(GetEventDisplay(d, 1) == events[0] && events[0]->m_bInUse == 1 && events[1]->m_bInUse == 0);
        Assert.True(GetEventDisplay(d, 9) == events[2]);
        Assert.Equal((int)events[1], Slot(FindEvent(d, events[1]), 8));
        Assert.True(FindEvent(d, (CEventDisplay*)d) == null);
    }

    [Fact]
    public void J15_FrameRoutines_ReachTheViewAsTheFrameHandlersDo()
    {
        CTraceListFrame frame = Program.OpenWindow(new[] { "a.trc", "b.trc" });
        CTraceListFrame* f = (CTraceListFrame*)frame.m_pThis;
        CTraceGraph graph = frame.m_pView.m_pGraph;
        jog(f);
        Assert.Equal(1, graph.m_nCurrentTrace);
        joh(f);
        Assert.Equal(0, graph.m_nCurrentTrace);
        var ui = new CCmdUI();
        jnt(f, (CCmdUI*)ui.m_pThis);
        int grid = ui.m_nCheck;
        jns(f);
        jnt(f, (CCmdUI*)ui.m_pThis);
        Assert.Equal(1 - grid, ui.m_nCheck);
        joq(f);
        jor(f, (CCmdUI*)ui.m_pThis);
        Assert.Equal(EventMode.Insert, GetEventMode(graph));
        Assert.Equal(1, ui.m_bRadio);
    }

    /// <summary>A trace view with its tab control (1071) and five pages of two buttons each.</summary>
    static CTraceView* TraceView(int[] pages, out int tab)
    {
        int hView = Wnd(0, 0, WS_VISIBLE, "view");
        tab = Wnd(hView, 1071, cls: "SysTabControl32");
        byte* v = Image(312, hView);
        Put(v, 284, 3);
        for (int i = 0; i < 5; i++)
        {
            Win32.Get(tab).Items.Add(new Win32ListItem());
            pages[i] = Wnd(hView, 0, 0, "page");
            Wnd(pages[i], 1);
            Wnd(pages[i], 2);
            Put(v, 192 + 4 * i, (int)Image(956, pages[i]));
        }
        return (CTraceView*)v;
    }

    /// <summary>Sets Ctrl and Shift down (1) or up (0).</summary>
    static void Keys(int ctrl, int shift)
    {
        Win32.SetKeyState(17, ctrl * 0x8000);
        Win32.SetKeyState(16, shift * 0x8000);
    }

    static int Key(CTraceView* view, uint message, int key, byte* page = null)
    {
        var msg = new tagMSG { message = message, wParam = (uint)key };
        return page == null ? jtu(view, &msg) : jtt(view, &msg, (CDialog*)page);
    }

    [Fact]
    public void J16_TraceViewPages_SwitchAndCtrlTabWraps()
    {
        var pages = new int[5];
        CTraceView* v = TraceView(pages, out int tab);
        jto(v, (PageIndex)1);
        Assert.True(Win32.Get(pages[1]).Visible && !Win32.Get(pages[0]).Visible);
        Assert.Equal(new[] { 1, 1, pages[1] }, new[] { Slot(v, 308), Win32.Get(tab).CurSel, Win32.Focus });
        jto(v, (PageIndex)4);
        Assert.False(Win32.Get(pages[1]).Visible);
        Keys(1, 0);
        Assert.Equal(1, Key(v, 256, 9));
        Keys(0, 0);
        Assert.Equal(0, Slot(v, 308));
        Assert.Equal(pages[0], Slot((void*)Slot(v, 304), 32));
    }

    [Theory]
    [InlineData(0, 256, 9, 1, 1, 1, 4)]
    [InlineData(0, 256, 33, 1, 0, 1, 4)]
    [InlineData(4, 256, 34, 1, 0, 1, 0)]
    [InlineData(2, 256, 34, 0, 0, 0, 2)]
    [InlineData(2, 256, 65, 1, 0, 0, 2)]
    [InlineData(2, 257, 9, 1, 0, 0, 2)]
    public void J16_PageKeys_SwitchOnlyWithCtrlAndWrap(int start, int message, int key, int ctrl, int shift, int result, int page)
    {
        var pages = new int[5];
        CTraceView* v = TraceView(pages, out _);
        jto(v, (PageIndex)start);
        Keys(ctrl, shift);
        int handled = Key(v, (uint)message, key);
        Keys(0, 0);
        Assert.Equal(new[] { result, page }, new[] { handled, Slot(v, 308) });
    }

    [Fact]
    public void J16_TabInAPage_IsTakenOnlyWhenItWrapsPastTheFirstStop()
    {
        var pages = new int[5];
        CTraceView* v = TraceView(pages, out int tab);
        byte* page = (byte*)Slot(v, 192);
        jto(v, 0);
        int first = Win32.FindChild(pages[0], 1), last = Win32.FindChild(pages[0], 2);
        Win32.SetFocus(last);
        Assert.Equal(1, Key(v, 256, 9, page));
        Win32.SetFocus(first);
        Assert.Equal(0, Key(v, 256, 9, page));
        Keys(0, 1);
        Assert.Equal(1, Key(v, 256, 9, page));
        Keys(0, 0);
        Win32.SetFocus(tab);
        jto(v, (PageIndex)2);
        Assert.Equal(tab, Win32.Focus);
    }

    [Fact]
    public void J16_ViewCommands_GoToTheActiveOrAnalysisPage()
    {
        var pages = new int[5];
        CTraceView* v = TraceView(pages, out _);
        Assert.Equal(0, jtv(v, 0, 0));
        jto(v, (PageIndex)1);
        Win32.Get(pages[1]).DefaultId = 1103;
        Assert.Equal(1103 | (DC_HASDEFID << 16), jtv(v, 0, 0));
        byte* page = (byte*)Slot(v, 196);
        var loads = new List<int>();
        RegisterDataExchange((CWnd*)page, (w, dx) => loads.Add(*(int*)dx));
        jtw(v);
        Assert.Equal(new[] { 0 }, loads);
        var actions = new List<int>();
        foreach (var command in new delegate*<CTraceView*, void>[] { &jtz, &jty, &jtx })
        {
            command(v);
            actions.Add(AnalysisPageAction);
        }
        Assert.Equal(new[] { 45, 46, 1 }, actions);
    }

    static CAnalysisPage* Page(int items)
    {
        CAnalysisPage* page = (CAnalysisPage*)Image(956, Wnd(0, 0, WS_VISIBLE, "page"));
        Put(page, 800, Wnd(0, 1109, WS_VISIBLE, "ListBox"));
        for (int i = 0; i < items; i++)
        {
            Win32.Get(Slot(page, 800)).Items.Add(new Win32ListItem());
        }
        byte* view = Image(120, 0);
        Put(view, 116, (int)Doc(0, 10));
        Put(page, 164, (int)view);
        return page;
    }

    [Fact]
    public void J17_AnalysisPage_SelectsTheEventItIsSetClamped()
    {
        CAnalysisPage* page = Page(5);
        Win32Window list = Win32.Get(Slot(page, 800));
        Assert.Equal(0, fyq(page));
        fys(page, 3);
        Assert.Equal(new[] { 2, 1, 0 }, new[] { list.CurSel, fyq(page), Slot(page, 156) });
        fys(page, 9);
        Assert.Equal(4, list.CurSel);
        fyy(page, -3);
        Assert.Equal(0, list.CurSel);
        CEventWindow* w = EventWindow(out _);
        gkn(w, page);
        gkq(w, 0, 0);
        gkq(w, 0, 0);
        gkq(w, 1, 0);
        Assert.Equal(1, list.CurSel);
        CAnalysisPage* empty = Page(0);
        fyy(empty, 2);
        Assert.Equal(0, fyq(empty));
    }

    [Theory]
    [InlineData(0, 20)]
    [InlineData(1, 36)]
    public void J17_MeasureItem_DoublesAFlaggedEntry(int flag, int height)
    {
        CAnalysisPage* page = Page(1);
        Put(page, 172, 16);
        byte* entry = (byte*)@new(204);
        *(ushort*)(entry + 200) = (ushort)flag;
        int* measure = stackalloc int[6];
        measure[5] = (int)(entry + 8);
        fyt(page, 1109, (tagMEASUREITEMSTRUCT*)measure);
        Assert.Equal(height, measure[4]);
    }

    [Theory]
    [InlineData(45, 45)]
    [InlineData(46, 46)]
    [InlineData(65, 0)]
    public void J17_ListKeys_InsertAndDeleteActThenDefault(int key, int action)
    {
        AnalysisPageAction = 0;
        Assert.Equal(-1, fyx(Page(1), (uint)key, null, 0));
        Assert.Equal(action, AnalysisPageAction);
    }

    static readonly int[] s_eventControls = { 1112, 1179, 1103, 1116, 1118, 1104, 1120, 1123, 1124, 1111 };

    static CEventWindow* EventWindow(out int hWnd)
    {
        hWnd = Wnd(0, 0, WS_VISIBLE, "bar");
        foreach (int id in s_eventControls)
        {
            Wnd(hWnd, id);
        }
        CEventWindow* w = (CEventWindow*)Image(260, hWnd);
        RegisterDataExchange((CWnd*)w, (p, dx) => gkk((CEventWindow*)p, dx));
        return w;
    }

    static bool Enabled(int hWnd, int id) => Child(hWnd, id).Enabled;

    [Fact]
    public void J17_EventWindow_ShowsAnEventAndMinusOneClearsIt()
    {
        CEventWindow* w = EventWindow(out int h);
        CTraceDoc* doc = Doc(0, 10, 20);
        ATL.aq.Set((ATL.aq*)((byte*)w + 244), "0.25");
        gkp(w, doc, 2, 255);
        Assert.Equal("0.25", Child(h, 1123).Text);
        Assert.True(Enabled(h, 1116) && Enabled(h, 1112));
        gkp(w, null, -1, 0);
        Assert.Equal("", Child(h, 1123).Text);
        Assert.False(Enabled(h, 1116) || Enabled(h, 1112) || Enabled(h, 1104));
    }

    [Fact]
    public void J17_EventWindow_StepsThroughTheOwnersEvents()
    {
        CTraceListFrame frame = Program.OpenWindow(new[] { TraceFile(Events(0, 10, 20, 30)) });
        CTraceGraph graph = frame.m_pView.m_pGraph;
        CEventWindow* w = EventWindow(out int h);
        gkn(w, (CTraceGraphView*)frame.m_pView.m_pThis);
        gld(w);
        gld(w);
        Assert.Equal(new[] { 2, Win32.FindChild(h, 1118), 1 }, new[] { graph.m_nCurrentEvent, Win32.Focus, (int)(Child(h, 1118).Style & 1) });
        gle(w);
        Assert.Equal(1, graph.m_nCurrentEvent);
        var keys = new List<int>();
        foreach (var (message, key) in new[] { (260, 39), (256, 27), (260, 65), (260, 37) })
        {
            var msg = new tagMSG { message = (uint)message, wParam = (uint)key };
            keys.Add(gkv(w, &msg));
            keys.Add(graph.m_nCurrentEvent);
        }
        Assert.Equal(new[] { 1, 2, 1, 2, 0, 2, 1, 1 }, keys);
        gko(w);
        Assert.Equal(new[] { 0, 0, -1 }, new[] { Slot(w, 200), Slot(w, 208), Slot(w, 216) });
    }

    [Fact]
    public void J17_EventWindow_PlacesTheMarkerAndMovesFocusOffDisabledButtons()
    {
        CEventWindow* w = EventWindow(out int h);
        Win32.SetFocus(Win32.FindChild(h, 1103));
        glb(w, 0);
        Assert.False(Enabled(h, 1103) || Enabled(h, 1179));
        Assert.Equal(Win32.FindChild(h, 1112), Win32.Focus);
        glb(w, 1);
        Assert.True(Enabled(h, 1103) && Enabled(h, 1179));
        Child(h, 1120).Rect = new tagRECT { left = 100, top = 10, right = 150, bottom = 30 };
        gla(w);
        Assert.Equal(new[] { 87, 10, 97, 20 }, new[] { Slot(w, 224), Slot(w, 228), Slot(w, 232), Slot(w, 236) });
        bhx = 1;
        gkw(w, 0);
        Assert.Equal(0, bhx);
        Assert.False(Win32.Get(h).Visible);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void J17_EditEvent_ShowsTheControlsOfTheComboType(int type, bool all)
    {
        int hDialog = Wnd(0, 0, WS_VISIBLE, "dialog");
        CEditEvent* edit = (CEditEvent*)Image(444, hDialog);
        Win32Window combo = Win32.Get(edit->m_comboType.m_hWnd = Wnd(hDialog, 1, WS_VISIBLE, "ComboBox"));
        combo.Items.Add(new Win32ListItem { Data = 3 - type });
        combo.Items.Add(new Win32ListItem { Data = type });
        combo.CurSel = 1;
        var controls = new int[4];
        for (int i = 0; i < 4; i++)
        {
            controls[i] = Wnd(hDialog, 10 + i, 0);
            Put(edit, 400 + 4 * i, (int)CWnd.FromHandle(controls[i]).m_pThis);
        }
        gju(edit);
        Assert.Equal(type, Slot(edit, 392));
        Assert.Equal(new[] { true, true, all, all }, System.Array.ConvertAll(controls, c => Win32.Get(c).Visible));
    }
}
