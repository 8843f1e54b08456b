// The start: opens the trace-list window with the traces named on the command line, then runs the
// frame's and the view's handlers named on standard input, one per line, printing the window after
// each.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

public static class Program
{
    public static unsafe int Main(string[] args)
    {
        // The C++/CLI module's start-up, as the runtime runs it before the program; its unload
        // handler runs when the process exits.
        e.LanguageSupport support;
        Module1.jwr(&support);
        try
        {
            Module1.jwt(&support);
        }
        finally
        {
            Module1.jws(&support);
        }
        CTraceListFrame frame = OpenWindow(args);
        PrintState(frame, Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length != 0 && Execute(frame, line, Console.Out))
            {
                PrintState(frame, Console.Out);
            }
        }
        return 0;
    }

    /// <summary>
    /// Creates the trace-list window as the application does: the document, the maximized frame,
    /// the graph view with its panes and the trace list view, with the named traces in the document.
    /// </summary>
    public static unsafe CTraceListFrame OpenWindow(string[] traces)
    {
        var doc = new CTraceListDoc();
        doc.OnNewDocument();
        doc.InitializeDocu();
        var frame = new CTraceListFrame();
        frame.Create(null, "", 0, new tagRECT { right = 800, bottom = 600 }, null, 0);
        var view = new CTraceGraphView();
        view.Create(null, "", WS_CHILD | WS_VISIBLE, new tagRECT { right = 800, bottom = 600 }, frame, 0xE900);
        doc.AddView(view);
        var listView = new CTraceListView();
        listView.Create("SysListView32", "", WS_CHILD, new tagRECT(), frame, 0xE901);
        doc.AddView(listView);
        frame.m_pView = view;
        frame.m_pDoc = doc;
        frame.m_pListView = listView;
        foreach (string name in traces)
        {
            CTrcListElement element = doc.CreateEvent(name, 12);
            element.m_nDocument = (int)CTraceDoc.Open(name);
            doc.AddTraceToDoc(element);
        }
        view.SetEventList(doc.m_traceList);
        view.m_pGraph.SetTraceList(doc.m_traceList);
        view.m_pThumb.SimulateScrollBarPos(doc.m_traceList);
        frame.InitialUpdateFrame(doc, 1);
        view.MoveWindow(new tagRECT { right = 800, bottom = 600 });
        return frame;
    }

    /// <summary>
    /// Runs one command line: a public handler of the frame, the view or one of its panes (graph,
    /// header, thumbnail, footer) or the document, a Module1 routine (the graph's image, or the current trace's document or its CT6, goes first) or
    /// Win32.SetKeyState, with its arguments (numbers, a point as x,y, or a word; optional ones may be left out). A name such as
    /// Thumb.OnLButtonDown picks the one of Frame, View, Graph, Header, Thumb, Footer, Doc, Module1, Win32.
    /// </summary>
    public static unsafe bool Execute(CTraceListFrame frame, string line, TextWriter output)
    {
        string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        CTraceGraphView view = frame.m_pView;
        // What a Module1 routine may take first: the graph, the current trace's document or its trace.
        int doc = view.m_pGraph.m_nDocument;
        Type[] openTypes = { typeof(CTraceGraph*), typeof(CTraceDoc*), typeof(CT6*) };
        nint[] openImages = { view.m_pGraph.m_pThis, doc, doc == 0 ? 0 : doc + 216 };
        string[] names = { "Frame", "View", "Graph", "Header", "Thumb", "Footer", "Doc", "Module1", "Win32" };
        object[] targets = { frame, view, view.m_pGraph, view.m_pHeader, view.m_pThumb, view.m_pFooter, frame.m_pDoc, typeof(Module1), typeof(Win32) };
        int dot = parts[0].IndexOf('.');
        for (int t = 0; t < targets.Length; t++)
        {
            object target = targets[t];
            if (dot >= 0 && parts[0].Substring(0, dot) != names[t])
            {
                continue;
            }
            bool routines = target is Type;
            Type type = routines ? (Type)target : target.GetType();
            BindingFlags flags = routines ? BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic : BindingFlags.Public | BindingFlags.Instance;
            foreach (MethodInfo method in type.GetMethods(flags))
            {
                ParameterInfo[] parameters = method.GetParameters();
                int first = target == typeof(Module1) ? 1 : 0;
                var args = new object[parameters.Length];
                int open = first == 1 && parameters.Length > 0 ? Array.IndexOf(openTypes, parameters[0].ParameterType) : 0;
                if (method.Name != parts[0].Substring(dot + 1) || parameters.Length < parts.Length - 1 + first
                    || open < 0 || openImages[open] == 0 || !TryParse(parts, parameters, args, first))
                {
                    continue;
                }
                if (first == 1)
                {
                    args[0] = Pointer.Box((void*)openImages[open], openTypes[open]);
                }
                if (target == frame && !IsEnabled(frame, method.Name))
                {
                    // As MFC's CWnd::OnCommand does, a command that its update handler disables is not routed.
                    output.WriteLine("ignored: " + parts[0] + " is disabled");
                    return false;
                }
                try
                {
                    object result = method.Invoke(routines ? null : target, args);
                    if (result is int || result is double)
                    {
                        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} = {1}", parts[0], result));
                    }
                    return true;
                }
                catch (TargetInvocationException e)
                {
                    output.WriteLine("error: " + parts[0] + ": " + e.InnerException.Message);
                    return false;
                }
            }
        }
        output.WriteLine("error: unknown command " + parts[0]);
        return false;
    }

    private static bool IsEnabled(CTraceListFrame frame, string handler)
    {
        MethodInfo update = typeof(CTraceListFrame).GetMethod("OnUpdate" + handler.Substring(2), new[] { typeof(CCmdUI) });
        var cmdUI = new CCmdUI();
        update?.Invoke(frame, new object[] { cmdUI });
        return cmdUI.m_bEnabled != 0;
    }

    private static unsafe bool TryParse(string[] parts, ParameterInfo[] parameters, object[] args, int first)
    {
        for (int i = first; i < parameters.Length; i++)
        {
            if (i + 1 - first >= parts.Length)
            {
                // A left-out trailing object or pointer argument is passed as null; a number, word or point is needed.
                Type left = parameters[i].ParameterType;
                args[i] = parameters[i].IsOptional ? parameters[i].DefaultValue : null;
                if (!parameters[i].IsOptional && (left.IsPrimitive || left.IsEnum || left == typeof(string) || left == typeof(CPoint)))
                {
                    return false;
                }
                continue;
            }
            string text = parts[i + 1 - first];
            Type type = parameters[i].ParameterType;
            string[] xy = text.Split(',');
            int x, y;
            double d;
            if (type == typeof(string))
            {
                args[i] = text;
            }
            else if ((type == typeof(CPoint) || type == typeof(CPoint*)) && xy.Length == 2 && int.TryParse(xy[0], out x) && int.TryParse(xy[1], out y))
            {
                var point = new CPoint { x = x, y = y };
                if (type == typeof(CPoint))
                {
                    args[i] = point;
                }
                else
                {
                    CPoint* pPoint = (CPoint*)Module1.@new((uint)sizeof(CPoint));
                    *pPoint = point;
                    args[i] = Pointer.Box(pPoint, type);
                }
            }
            else if ((type == typeof(int) || type == typeof(uint) || type == typeof(double) || type.IsEnum)
                && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                args[i] = type.IsEnum ? Enum.ToObject(type, (int)d) : Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Prints what the window shows: each frame command's and the view's own update states, which
    /// panes, scale, events and markers show, the active view, the header's date, and the graph's
    /// extents, cursors, event mode, grid and current trace.
    /// </summary>
    public static void PrintState(CTraceListFrame frame, TextWriter output)
    {
        foreach (MethodInfo method in typeof(CTraceListFrame).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (method.Name.StartsWith("OnUpdate") && parameters.Length == 1 && parameters[0].ParameterType == typeof(CCmdUI))
            {
                var cmdUI = new CCmdUI();
                method.Invoke(frame, new object[] { cmdUI });
                output.WriteLine("{0} enabled={1} checked={2}", method.Name.Substring(8), cmdUI.m_bEnabled, cmdUI.m_nCheck);
            }
        }
        CTraceGraphView view = frame.m_pView;
        CTraceGraph graph = view.m_pGraph;
        foreach (string name in new[] { "Labels", "Cursor", "Overlay", "MarkerMode", "MarkerClear", "NextEvent", "PrevEvent" })
        {
            var cmdUI = new CCmdUI();
            typeof(CTraceGraphView).GetMethod("OnUpdate" + name).Invoke(view, new object[] { cmdUI });
            output.WriteLine("View.{0} enabled={1} checked={2}", name, cmdUI.m_bEnabled, cmdUI.m_nCheck);
        }
        output.WriteLine("header={0} thumb={1} scale={2} events={3} showmarkers={4} active={5} date={6}", view.m_pHeader.IsWindowVisible(),
            view.m_pThumb.IsWindowVisible(), view.m_bShowScale, graph.m_bShowEvents, graph.m_bShowMarkers, frame.GetActiveView()?.GetType().Name,
            Win32.Get(view.m_pHeader.GetDlgItem(1208).m_hWnd).Text);
        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "origin={0},{1} extent={2},{3} cursors={4},{5} mode={6} grid={7} trace={8}",
            graph.m_dOriginX, graph.m_dOriginY, graph.m_dExtentX, graph.m_dExtentY, graph.m_dLeftCursor,
            graph.m_dRightCursor, graph.m_eventMode, graph.m_bGrid, graph.m_nCurrentTrace));
        tagRECT rect = view.m_pThumb.m_rectView;
        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "event={0} lsa={1} zoomdepth={2} markers={3} overlaybin={4} thumbview={5},{6},{7},{8} capture={9}",
            graph.m_nCurrentEvent, graph.m_nLsaState, graph.GetZoomDepth(), string.Join(",", graph.m_adMarker), view.m_pHeader.m_nOverlayBin,
            rect.left, rect.top, rect.right, rect.bottom, view.m_pThumb.m_bFixed != 0 && Win32.Capture == view.m_pThumb.m_hWnd ? 1 : 0));
        CTraceGraphFooter footer = view.m_pFooter;
        output.WriteLine("traces={0} footer={1}", string.Join(",", Names(frame.m_pDoc.m_traceList)), string.Join("|", footer.m_strStatus, footer.m_strXStatus,
            footer.m_strYStatus, footer.m_strXYStatus, footer.m_strMarkerLabel, footer.m_strMarkerXStatus, footer.m_strMarkerYStatus, footer.m_strSpliceLossStatus, footer.m_strDistanceStatus));
    }

    private static System.Collections.Generic.IEnumerable<string> Names(CTrcElementList list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            yield return list[i].m_strName;
        }
    }
}
