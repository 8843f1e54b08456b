using System.Collections.Generic;
using Xunit;

[Collection("Win32")]
public unsafe class TraceTests
{
    /// <summary>A document whose trace holds events starting at the distances, each 5 long.</summary>
    static CTraceDoc* Doc(params double[] starts)
    {
        CTraceDoc* doc = CTraceDoc.Create();
        doc->m_trace.m_nEvents = starts.Length;
        for (int i = 0; i < starts.Length; i++)
        {
            CT6.Event(&doc->m_trace, i)->m_dStart = starts[i];
            CT6.Event(&doc->m_trace, i)->m_dEnd = starts[i] + 5;
        }
        return doc;
    }

    static int Wnd(int parent, int id, uint style = WS_VISIBLE | WS_TABSTOP, string cls = "Button")
    {
        return Win32.Create(cls, "", style, parent, id);
    }

    /// <summary>A native image of the size with the window handle at +32.</summary>
    static byte* Image(int size, int hWnd)
    {
        byte* p = (byte*)Module1.@new((uint)size);
        *(int*)(p + 32) = hWnd;
        return p;
    }

    static int Slot(void* image, int offset)
    {
        return *(int*)((byte*)image + offset);
    }

    static CDataExchange Save()
    {
        return new CDataExchange(null, 1);
    }

    // ---- J14 trace document ----

    [Fact]
    public void J14_TraceDocument_ReadsAndWritesTheTraceItHolds()
    {
        CTraceDoc* doc = Doc(0, 10, 20);
        Module1.SetEventCursors(doc, 1, 1, 2, 3, 4, 5, 6);
        var c = new double[6];
        fixed (double* p = c)
        {
            Module1.GetEventCursors(doc, 1, p, p + 1, p + 2, p + 3, p + 4, p + 5);
        }
        Assert.Equal(new double[] { 1, 2, 3, 4, 5, 6 }, c);
        Assert.Equal(new[] { 1, 2, -1 }, new[] { Module1.FindEventAtDistance(doc, 0), Module1.FindEventAtDistance(doc, 12), Module1.FindEventAtDistance(doc, 21) });
        doc->m_trace.m_dLength = 20;
        doc->m_trace.m_dLossAtDistance = 5;
        double loss;
        Assert.Equal(1, Module1.GetLossAtDistance(doc, 3, &loss));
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
        Assert.Equal(0, Module1.GetLossAtDistance(doc, 3, &loss));
        Assert.Equal(0, loss);
        CT6.Event(t, 1)->m_dLoss = 0.4;
        CT6.Event(t, 1)->m_nFlags = 0x4000000;
        Assert.Equal(none, Module1.GetEventLoss(doc, 1));
        Assert.Equal(32767, Module1.GetEventLossOrMaximum(doc, 1));
        Assert.Equal(32, Module1.GetEventReflectance(doc, 5));
        t->m_dEndDistance = 9;
        Assert.Equal(0, Module1.GetEndDistance(doc));
        t->m_dResultKbi = none;
        Assert.Equal(0, Module1.gfp(doc, &loss));
        t->m_dResultKbe = none;
        Assert.Equal(0, Module1.gft(doc, 1, 2, 3, &a, &b) + a + b);
        t->m_dResultKbe = 5;
        t->m_dResultKbeFirst = 4;
        t->m_dResultKbeSecond = 1;
        Assert.Equal(new[] { 15d, 16, 19 }, new[] { Module1.gft(doc, 1, 2, 3, &a, &b), a, b });
        t->m_nResultKbc = 65535;
        *(int*)((byte*)doc + 2768) = 100;
        Assert.Equal(-1, Module1.gfx(doc));
        t->m_nResultKbc = 500;
        Assert.Equal(5, Module1.gfx(doc));
    }

    [Fact]
    public void J14_RefractiveIndexNotice_ShowsOnceWhileTheFlagIsSet()
    {
        CTraceDoc* doc = Doc();
        Module1.esf = 1;
        int shown = Module1.AfxMessageBoxPromptIds.Count;
        Module1.SetRefractiveIndex(doc, 1.4682);
        Module1.SetRefractiveIndex(doc, 1.47);
        Assert.Equal(new uint[] { 2240 }, Module1.AfxMessageBoxPromptIds.GetRange(shown, Module1.AfxMessageBoxPromptIds.Count - shown));
        Module1.esf = 1;
        Module1.SetRefractiveIndex(doc, 1.47);
        Assert.Equal(shown + 1, Module1.AfxMessageBoxPromptIds.Count);
        Assert.Equal(1.47, Module1.GetRefractiveIndex(doc));
    }

    [Theory]
    [InlineData(2, 5)]
    [InlineData(10, 15)]
    [InlineData(1, 3)]
    [InlineData(11, 3)]
    public void J14_SaveFormat_MapsTheTableAndSavesInTheDefault(int type, int format)
    {
        CTraceDoc* doc = Doc();
        *(int*)((byte*)doc + 2896) = 3;
        Module1.SetSaveFormat(doc, type);
        Assert.Equal(format, Slot(doc, 2900));
        *(int*)((byte*)doc + 72) = 1;
        Module1.Save(doc);
        Assert.Equal(3, Slot(doc, 2900));
        Assert.Equal(0, Module1.IsModified(doc));
    }

    [Fact]
    public void J14_DisplaySettings_RestoreOnlyTheMaskedFlagsAndTheStoredRange()
    {
        CTraceDoc* from = Doc(), to = Doc();
        *(int*)((byte*)from + 2236) = -1;
        *(int*)((byte*)from + 2520) = 7;
        *(int*)((byte*)to + 2236) = 1;
        Module1.SaveDisplaySettings(from);
        Module1.RestoreDisplaySettings(to);
        Assert.Equal(204288 | 1, Slot(to, 2236));
        Assert.Equal(7, Slot(to, 2520));
        to->m_trace.m_dRange = 40;
        Module1.StoreRange(to);
        to->m_trace.m_dRange = 80;
        Assert.Equal(40, Module1.GetStoredRange(to));
    }

    [Fact]
    public void J14_GraphSettings_RoundTripThroughTheDocumentInTheEndMode()
    {
        var graph = new CTraceGraph();
        byte* g = (byte*)graph.m_pThis;
        CTraceDoc* doc = Doc();
        *(int*)(g + 152) = (int)doc;
        *(int*)(g + 240) = 4;
        *(double*)(g + 648) = 1.5;
        *(int*)(g + 628) = 2;
        for (int k = 0; k < 4; k++)
        {
            *(double*)(g + 120 + 8 * k) = k + 1;
        }
        Module1.SaveSettingsToDocument((CTraceGraph*)g, null);
        Assert.Equal(3, doc->m_trace.m_nDisplayMode);
        Assert.Equal(_DISPLAY_FROM_MODE.DISPLAY_FROM_END, Module1.GetDisplayMode(doc));
        new System.Span<byte>(g + 120, 1000).Clear();
        Module1.LoadSettingsFromDocument((CTraceGraph*)g);
        Assert.Equal(new[] { 4, 2 }, new[] { Slot(g, 240), Slot(g, 628) });
        Assert.Equal(new[] { 1.5, 1, 2, 3, 4 }, new[] { *(double*)(g + 648), *(double*)(g + 120), *(double*)(g + 128), *(double*)(g + 136), *(double*)(g + 144) });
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
        int shown = Module1.AfxMessageBoxPromptIds.Count;
        bool failed = Record.Exception(() => Module1.DDV_EventOverlap((CDataExchange*)dx.m_pThis, from, to, nEvent, doc)) is CUserException;
        Assert.Equal(fails, failed);
        Assert.Equal(fails ? 1072u : 0u, failed ? Module1.AfxMessageBoxPromptIds[shown] : 0u);
    }

    // ---- J15 trace list view, trace frame, trace displays ----

    [Fact]
    public void J15_TraceListView_CollectsAndFindsTheSelectedTraces()
    {
        var view = new CTraceListView();
        view.Attach(Wnd(0, 0, WS_VISIBLE, "SysListView32"));
        CTraceListView* v = (CTraceListView*)view.m_pThis;
        Assert.Equal(0, Module1.jrs(v));
        var elements = new List<CTrcListElement>();
        for (int i = 0; i < 3; i++)
        {
            elements.Add(new CTrcListElement());
            Win32.Get(view.m_hWnd).Items.Add(new Win32ListItem { Data = (int)elements[i].m_pThis, Selected = i != 1 });
        }
        var list = new CObList();
        Module1.jrj(v, (CObList*)list.m_pThis);
        Assert.Equal(2, list.m_nCount);
        Assert.Equal((int)elements[2].m_pThis, Slot((void*)Slot((void*)list.m_pThis, 8), 8));
        Assert.Equal(new[] { 1, 2, 1, -1 }, new[] { Module1.jrs(v), Module1.jru(v), Module1.jrv(v, (CTrcListElement*)elements[1].m_pThis), Module1.jrv(v, null) });
        Assert.True(Module1.jrw(v, 1) == (CTrcListElement*)elements[1].m_pThis && Module1.jrw(v, -1) == null && Module1.jrw(v, 3) == null);
        Module1.jrk(v);
        Assert.Equal(3, Module1.jru(v));
        Module1.fqo = 0;
        Assert.Equal(0, Module1.jrx(v, null));
        Assert.Equal(1, Module1.fqo);
    }

    [Fact]
    public void J15_CloseIfMarked_ClosesOnlyTheFrameOfAMarkedTraceWithADocument()
    {
        int hFrame = Wnd(0, 0, WS_VISIBLE, "MDIChild");
        byte* frame = Image(288, hFrame);
        byte* view = Image(312, Wnd(hFrame, 0, WS_VISIBLE, "view"));
        CTraceDoc* doc = Doc();
        Module1.kky((CPtrList*)((byte*)doc + 44), view);
        *(int*)(view + 116) = (int)doc;
        Module1.SetActiveView((CFrameWnd*)frame, (CView*)view);
        var element = new CTrcListElement { m_bMarkedForRemoval = 1 };
        *(int*)(frame + 280) = (int)element.m_pThis;
        *(int*)(frame + 284) = 0x1234;
        Module1.CloseIfMarked((CTraceFrame*)frame);
        element.m_nDocument = (int)doc;
        element.m_bMarkedForRemoval = 0;
        Module1.CloseIfMarked((CTraceFrame*)frame);
        Assert.NotNull(Win32.Get(hFrame));
        element.m_bMarkedForRemoval = 1;
        Module1.CloseIfMarked((CTraceFrame*)frame);
        Assert.Null(Win32.Get(hFrame));
        Assert.Equal(new[] { 0, 0 }, new[] { Slot(view, 116), Slot(doc, 56) });
        CString name;
        CString.Set(&name, "fibre 2");
        Module1.jqr((CTrcListElement*)element.m_pThis, (ATL.aq*)&name);
        Assert.Equal("fibre 2", element.m_strName);
    }

    [Fact]
    public void J15_TraceDisplay_ClampsTheEventItHandsOutAndFindsEvents()
    {
        var display = new CTraceDisplay();
        CTraceDisplay* d = (CTraceDisplay*)display.m_pThis;
        CTraceDoc* doc = Doc();
        display.m_nDocument = (int)doc;
        Assert.True(Module1.GetTraceDocument(d) == doc);
        var events = new CEventDisplay*[3];
        for (int i = 0; i < 3; i++)
        {
            events[i] = (CEventDisplay*)Module1.@new(16);
            Module1.kky((CPtrList*)((byte*)d + 128), events[i]);
        }
        Assert.True(Module1.GetEventDisplay(d, 0) == null);
        Assert.True(Module1.GetEventDisplay(d, 1) == events[0] && events[0]->m_bInUse == 1 && events[1]->m_bInUse == 0);
        Assert.True(Module1.GetEventDisplay(d, 9) == events[2]);
        Assert.Equal((int)events[1], Slot(Module1.FindEvent(d, events[1]), 8));
        Assert.True(Module1.FindEvent(d, (CEventDisplay*)doc) == null);
    }

    [Fact]
    public void J15_FrameRoutines_ReachTheViewAsTheFrameHandlersDo()
    {
        CTraceListFrame frame = Program.OpenWindow(new[] { "a.trc", "b.trc" });
        CTraceListFrame* f = (CTraceListFrame*)frame.m_pThis;
        CTraceGraph graph = frame.m_pView.m_pGraph;
        Module1.jog(f);
        Assert.Equal(1, graph.m_nCurrentTrace);
        Module1.joh(f);
        Assert.Equal(0, graph.m_nCurrentTrace);
        var ui = new CCmdUI();
        Module1.jnt(f, (CCmdUI*)ui.m_pThis);
        int grid = ui.m_nCheck;
        Module1.jns(f);
        Module1.jnt(f, (CCmdUI*)ui.m_pThis);
        Assert.Equal(1 - grid, ui.m_nCheck);
        Module1.joq(f);
        Module1.jor(f, (CCmdUI*)ui.m_pThis);
        Assert.Equal(EventMode.Insert, graph.GetEventMode());
        Assert.Equal(1, ui.m_bRadio);
    }

    // ---- J16 trace view pages ----

    /// <summary>A trace view with its tab control (1071) and five pages of two buttons each.</summary>
    static byte* TraceView(int[] pages, out int tab)
    {
        int hView = Wnd(0, 0, WS_VISIBLE, "view");
        tab = Wnd(hView, 1071, WS_VISIBLE | WS_TABSTOP, "SysTabControl32");
        byte* v = Image(312, hView);
        *(int*)(v + 284) = 3;
        for (int i = 0; i < 5; i++)
        {
            Win32.Get(tab).Items.Add(new Win32ListItem());
            pages[i] = Wnd(hView, 0, 0, "page");
            Wnd(pages[i], 1, WS_VISIBLE | WS_TABSTOP);
            Wnd(pages[i], 2, WS_VISIBLE | WS_TABSTOP);
            *(int*)(v + 192 + 4 * i) = (int)Image(956, pages[i]);
        }
        return v;
    }

    static int Key(byte* view, uint message, int key, byte* page = null)
    {
        var msg = new tagMSG { message = message, wParam = (uint)key };
        return page == null ? Module1.jtu((CTraceView*)view, &msg) : Module1.jtt((CTraceView*)view, &msg, (CDialog*)page);
    }

    [Fact]
    public void J16_TraceViewPages_SwitchAndCtrlTabWraps()
    {
        var pages = new int[5];
        byte* v = TraceView(pages, out int tab);
        Module1.jto((CTraceView*)v, (PageIndex)1);
        Assert.True(Win32.Get(pages[1]).Visible && !Win32.Get(pages[0]).Visible);
        Assert.Equal(new[] { 1, 1, pages[1] }, new[] { Slot(v, 308), Win32.Get(tab).CurSel, Win32.Focus });
        Module1.jto((CTraceView*)v, (PageIndex)4);
        Assert.False(Win32.Get(pages[1]).Visible);
        Win32.SetKeyState(17, 0x8000);
        Assert.Equal(1, Key(v, 256, 9));
        Win32.SetKeyState(17, 0);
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
    [InlineData(2, 256, 9, 0, 0, 0, 2)]
    public void J16_PageKeys_SwitchOnlyWithCtrlAndWrap(int start, int message, int key, int ctrl, int shift, int result, int page)
    {
        var pages = new int[5];
        byte* v = TraceView(pages, out _);
        Module1.jto((CTraceView*)v, (PageIndex)start);
        Win32.SetKeyState(17, ctrl * 0x8000);
        Win32.SetKeyState(16, shift * 0x8000);
        int handled = Key(v, (uint)message, key);
        Win32.SetKeyState(17, 0);
        Win32.SetKeyState(16, 0);
        Assert.Equal(new[] { result, page }, new[] { handled, Slot(v, 308) });
    }

    [Fact]
    public void J16_TabInAPage_IsTakenOnlyWhenItWrapsPastTheFirstStop()
    {
        var pages = new int[5];
        byte* v = TraceView(pages, out int tab);
        byte* page = (byte*)Slot(v, 192);
        Module1.jto((CTraceView*)v, 0);
        int first = Win32.FindChild(pages[0], 1), last = Win32.FindChild(pages[0], 2);
        Win32.SetFocus(last);
        Assert.Equal(1, Key(v, 256, 9, page));
        Win32.SetFocus(first);
        Assert.Equal(0, Key(v, 256, 9, page));
        Win32.SetKeyState(16, 0x8000);
        Assert.Equal(1, Key(v, 256, 9, page));
        Win32.SetKeyState(16, 0);
        Win32.SetFocus(tab);
        Module1.jto((CTraceView*)v, (PageIndex)2);
        Assert.Equal(tab, Win32.Focus);
        Win32.DestroyWindow(Win32.FindChild(pages[3], 1));
        Win32.DestroyWindow(Win32.FindChild(pages[3], 2));
        Win32.SetFocus(0);
        Module1.jto((CTraceView*)v, (PageIndex)3);
        Assert.Equal(tab, Win32.Focus);
    }

    [Fact]
    public void J16_ViewCommands_GoToTheActiveOrAnalysisPage()
    {
        var pages = new int[5];
        byte* v = TraceView(pages, out _);
        Assert.Equal(0, Module1.jtv((CTraceView*)v, 0, 0));
        Module1.jto((CTraceView*)v, (PageIndex)1);
        Win32.Get(pages[1]).DefaultId = 1103;
        Assert.Equal(1103 | (DC_HASDEFID << 16), Module1.jtv((CTraceView*)v, 0, 0));
        byte* page = (byte*)Slot(v, 196);
        var loads = new List<int>();
        Module1.RegisterDataExchange((CWnd*)page, (w, dx) => loads.Add(*(int*)dx));
        Module1.jtw((CTraceView*)v);
        Assert.Equal(new[] { 0 }, loads);
        var actions = new List<int>();
        Module1.jtz((CTraceView*)v);
        actions.Add(Module1.AnalysisPageAction);
        Module1.jty((CTraceView*)v);
        actions.Add(Module1.AnalysisPageAction);
        Module1.jtx((CTraceView*)v);
        actions.Add(Module1.AnalysisPageAction);
        Assert.Equal(new[] { 45, 46, 1 }, actions);
    }

    // ---- J17 analysis page, event window, edit event ----

    static CAnalysisPage* Page(int items)
    {
        CAnalysisPage* page = (CAnalysisPage*)Image(956, Wnd(0, 0, WS_VISIBLE, "page"));
        page->m_listEvents.m_hWnd = Wnd(0, 1109, WS_VISIBLE, "ListBox");
        for (int i = 0; i < items; i++)
        {
            Win32.Get(page->m_listEvents.m_hWnd).Items.Add(new Win32ListItem());
        }
        byte* view = Image(120, 0);
        *(int*)(view + 116) = (int)Doc(0, 10);
        *(int*)((byte*)page + 164) = (int)view;
        return page;
    }

    [Fact]
    public void J17_AnalysisPage_SelectsTheEventItIsSetClamped()
    {
        CAnalysisPage* page = Page(5);
        Assert.Equal(0, Module1.fyq(page));
        Module1.fys(page, 3);
        Assert.Equal(new[] { 2, 1, 0 }, new[] { Win32.Get(page->m_listEvents.m_hWnd).CurSel, Module1.fyq(page), Slot(page, 156) });
        Module1.fys(page, 9);
        Assert.Equal(4, Win32.Get(page->m_listEvents.m_hWnd).CurSel);
        Module1.fyy(page, -3);
        Assert.Equal(0, Win32.Get(page->m_listEvents.m_hWnd).CurSel);
        CAnalysisPage* empty = Page(0);
        Module1.fyy(empty, 2);
        Assert.Equal(0, Module1.fyq(empty));
    }

    [Theory]
    [InlineData(0, 20)]
    [InlineData(1, 36)]
    public void J17_MeasureItem_DoublesAFlaggedEntry(int flag, int height)
    {
        CAnalysisPage* page = Page(1);
        *(int*)((byte*)page + 172) = 16;
        byte* entry = (byte*)Module1.@new(204);
        *(ushort*)(entry + 200) = (ushort)flag;
        var measure = new int[6];
        measure[5] = (int)(entry + 8);
        fixed (int* m = measure)
        {
            Module1.fyt(page, 1109, (tagMEASUREITEMSTRUCT*)m);
        }
        Assert.Equal(height, measure[4]);
    }

    [Theory]
    [InlineData(45, 45)]
    [InlineData(46, 46)]
    [InlineData(65, 0)]
    public void J17_ListKeys_InsertAndDeleteActThenDefault(int key, int action)
    {
        Module1.AnalysisPageAction = 0;
        Assert.Equal(-1, Module1.fyx(Page(1), (uint)key, null, 0));
        Assert.Equal(action, Module1.AnalysisPageAction);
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
        Module1.RegisterDataExchange((CWnd*)w, (p, dx) => Module1.gkk((CEventWindow*)p, dx));
        return w;
    }

    static bool Enabled(int hWnd, int id)
    {
        return Win32.Get(Win32.FindChild(hWnd, id)).Enabled;
    }

    [Fact]
    public void J17_EventWindow_ShowsAnEventAndMinusOneClearsIt()
    {
        CEventWindow* w = EventWindow(out int h);
        CTraceDoc* doc = Doc(0, 10, 20);
        ATL.aq.Set((ATL.aq*)((byte*)w + 244), "0.25");
        Module1.gkp(w, doc, 2, 255);
        Assert.Equal(new[] { (int)doc, 2, 255 }, new[] { Slot(w, 212), Slot(w, 216), Slot(w, 220) });
        Assert.Equal("0.25", Win32.Get(Win32.FindChild(h, 1123)).Text);
        Assert.True(Enabled(h, 1116) && Enabled(h, 1112));
        Module1.gkp(w, null, -1, 0);
        Assert.Equal("", Win32.Get(Win32.FindChild(h, 1123)).Text);
        Assert.False(Enabled(h, 1116) || Enabled(h, 1112) || Enabled(h, 1104));
    }

    [Fact]
    public void J17_EventWindow_StepsThroughTheOwnersEvents()
    {
        CTraceListFrame frame = Program.OpenWindow(new[] { "a.trc" });
        CTraceGraph graph = frame.m_pView.m_pGraph;
        frame.m_pDoc.m_traceList[0].m_nDocument = (int)Doc(0, 10, 20, 30);
        graph.SelectTrace(0);
        CEventWindow* w = EventWindow(out int h);
        Module1.gkn(w, (CTraceGraphView*)frame.m_pView.m_pThis);
        Module1.gld(w);
        Module1.gld(w);
        Assert.Equal(new[] { 2, Win32.FindChild(h, 1118), 1 }, new[] { graph.m_nCurrentEvent, Win32.Focus, (int)(Win32.Get(Win32.FindChild(h, 1118)).Style & 1) });
        Module1.gle(w);
        Assert.Equal(1, graph.m_nCurrentEvent);
        var keys = new List<int>();
        foreach (var (message, key) in new[] { (260, 39), (256, 27), (260, 65), (260, 37) })
        {
            var msg = new tagMSG { message = (uint)message, wParam = (uint)key };
            keys.Add(Module1.gkv(w, &msg));
            keys.Add(graph.m_nCurrentEvent);
        }
        Assert.Equal(new[] { 1, 2, 1, 2, 0, 2, 1, 1 }, keys);
        Module1.gko(w);
        Assert.Equal(new[] { 0, 0, -1 }, new[] { Slot(w, 200), Slot(w, 208), Slot(w, 216) });
    }

    [Fact]
    public void J17_EventWindow_PlacesTheMarkerAndMovesFocusOffDisabledButtons()
    {
        CEventWindow* w = EventWindow(out int h);
        Win32.Get(Win32.FindChild(h, 1120)).Rect = new tagRECT { left = 100, top = 10, right = 150, bottom = 30 };
        Module1.gla(w);
        Assert.Equal(new[] { 87, 10, 97, 20 }, new[] { Slot(w, 224), Slot(w, 228), Slot(w, 232), Slot(w, 236) });
        Win32.SetFocus(Win32.FindChild(h, 1103));
        Module1.glb(w, 0);
        Assert.False(Enabled(h, 1103) || Enabled(h, 1179));
        Assert.Equal(Win32.FindChild(h, 1112), Win32.Focus);
        Module1.glb(w, 1);
        Assert.True(Enabled(h, 1103) && Enabled(h, 1179));
        Module1.bhx = 1;
        Module1.gkw(w, 0);
        Assert.Equal(0, Module1.bhx);
        Assert.False(Win32.Get(h).Visible);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void J17_EditEvent_ShowsTheControlsOfTheComboType(int type, bool all)
    {
        int hDialog = Wnd(0, 0, WS_VISIBLE, "dialog");
        CEditEvent* edit = (CEditEvent*)Image(444, hDialog);
        int combo = Wnd(hDialog, 1, WS_VISIBLE, "ComboBox");
        edit->m_comboType.m_hWnd = combo;
        Win32.Get(combo).Items.Add(new Win32ListItem { Data = 3 - type });
        Win32.Get(combo).Items.Add(new Win32ListItem { Data = type });
        Win32.Get(combo).CurSel = 1;
        var controls = new int[4];
        for (int i = 0; i < 4; i++)
        {
            controls[i] = Wnd(hDialog, 10 + i, 0);
            *(int*)((byte*)edit + 400 + 4 * i) = (int)CWnd.FromHandle(controls[i]).m_pThis;
        }
        Module1.gju(edit);
        Assert.Equal(type, Slot(edit, 392));
        Assert.Equal(new[] { true, true, all, all }, System.Array.ConvertAll(controls, c => Win32.Get(c).Visible));
    }
}
