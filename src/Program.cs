// The start: opens the trace-list window with the traces named on the command line, then runs the
// frame's and the view's handlers, Module1 routines and the commands on the program's other windows
// named on standard input, one per line, printing the windows after each.
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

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
                PrintWindows(Console.Out);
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
    /// header, thumbnail, footer) or the document, a Module1 routine whose first parameter is an open object (Bind) or
    /// Win32.SetKeyState, with its arguments (numbers, a point as x,y, or a word; optional ones may be left out). A name such as
    /// Thumb.OnLButtonDown picks the one of Frame, View, Graph, Header, Thumb, Footer, Doc, Module1, Win32.
    /// </summary>
    public static unsafe bool Execute(CTraceListFrame frame, string line, TextWriter output)
    {
        string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        bool? windowCommand = ExecuteWindowCommand(frame, parts, output);
        if (windowCommand != null)
        {
            return windowCommand.Value;
        }
        CTraceGraphView view = frame.m_pView;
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
                if (method.Name != parts[0].Substring(dot + 1) || parameters.Length < parts.Length - 1 + first
                    || !(first == 1 ? Bind(frame, parts, parameters, args) : TryParse(parts, parameters, args, first)))
                {
                    continue;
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
                    if (result is int || result is uint || result is double)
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
    /// The commands on the program's other windows: Open a window type, Close the window opened
    /// last, Type text into a control, Check a button (0, 1 or 2) and Pick an item (its index) by
    /// control id (a radio group's unnamed button as the group's id +n, 1190+1), and Key a virtual
    /// key (with a message, WM_KEYDOWN unless given) through the PreTranslateMessage routines of the
    /// open windows from the focus up, as the message loop does (from the window opened last when
    /// the focus is outside it). Null for any other command.
    /// </summary>
    private static unsafe bool? ExecuteWindowCommand(CTraceListFrame frame, string[] parts, TextWriter output)
    {
        var open = WindowTemplates.Windows;
        Win32Window control = parts.Length > 1 && parts[0] is "Type" or "Check" or "Pick" ? Control(parts[1]) : null;
        int n;
        uint message = 256;
        int doc = frame.m_pView.m_pGraph.m_nDocument;
        if (parts[0] == "Open" && parts.Length == 2 && WindowTemplates.IsWindow(parts[1]) && (doc != 0 || !(parts[1] is "CTraceView" or "CTraceFrame" or "CEditEvent")))
        {
            CTrcListElement element = frame.m_pDoc.m_traceList[frame.m_pView.m_pGraph.m_nCurrentTrace];
            WindowTemplates.Open(parts[1], doc, element == null ? 0 : (int)element.m_pThis);
        }
        else if (parts[0] == "Close" && open.FindLast(w => Win32.Get(w.hWnd).Parent == 0 && Win32.Get(w.hWnd).Visible).hWnd is int last && last != 0)
        {
            Win32.DestroyWindow(last);
        }
        else if (parts[0] == "Type" && control != null)
        {
            control.Text = string.Join(" ", parts, 2, parts.Length - 2);
        }
        else if (parts[0] == "Check" && control != null && parts.Length == 3 && int.TryParse(parts[2], out n))
        {
            // A radio button checked unchecks the others of its group, as a click does.
            List<Win32Window> siblings = Win32.Children(control.Parent);
            int first = siblings.IndexOf(control);
            while (first > 0 && (siblings[first].Style & WS_GROUP) == 0)
            {
                first--;
            }
            for (int k = first; (control.Style & 0xF) == 9 && n != 0 && k < siblings.Count && (k == first || (siblings[k].Style & WS_GROUP) == 0); k++)
            {
                siblings[k].Check = (siblings[k].Style & 0xF) == 9 ? 0 : siblings[k].Check;
            }
            control.Check = n;
        }
        else if (parts[0] == "Pick" && control != null && parts.Length == 3 && int.TryParse(parts[2], out n))
        {
            control.CurSel = n >= 0 && n < control.Items.Count ? n : -1;
        }
        else if (parts[0] == "Key" && open.Count > 0 && parts.Length >= 2 && int.TryParse(parts[1], out n) && (parts.Length == 2 || uint.TryParse(parts[2], out message)))
        {
            var msg = new tagMSG { message = message, wParam = (uint)n };
            int top = open.FindLast(w => Win32.Get(w.hWnd).Parent == 0).hWnd, h = Win32.Focus, answer = 0;
            while (h != 0 && h != top)
            {
                h = Win32.Get(h)?.Parent ?? 0;
            }
            for (h = h == top ? Win32.Focus : top; h != 0 && answer == 0; h = Win32.Get(h)?.Parent ?? 0)
            {
                int w = open.FindLastIndex(o => o.hWnd == h);
                MethodInfo routine = w < 0 ? null : Array.Find(typeof(Module1).GetMethods(BindingFlags.Static | BindingFlags.NonPublic), m => m.ReturnType == typeof(int)
                    && m.GetParameters().Length == 2 && m.GetParameters()[0].ParameterType == open[w].Type.MakePointerType() && m.GetParameters()[1].ParameterType == typeof(tagMSG*));
                try
                {
                    answer = routine == null ? 0 : (int)routine.Invoke(null, new[] { Pointer.Box((void*)open[w].Image, open[w].Type.MakePointerType()), Pointer.Box(&msg, typeof(tagMSG*)) });
                }
                catch (TargetInvocationException e)
                {
                    output.WriteLine("error: Key {0}: {1}", n, e.InnerException.Message);
                    return false;
                }
            }
            output.WriteLine("Key {0} = {1}", n, answer);
        }
        else
        {
            return parts[0] is "Open" or "Close" or "Type" or "Check" or "Pick" or "Key" ? Error(output, parts) : null;
        }
        return true;
    }

    private static bool Error(TextWriter output, string[] parts)
    {
        output.WriteLine("error: " + string.Join(" ", parts) + (parts[0] == "Open" ? ": windows are " + string.Join(" ", WindowTemplates.Names) + " (a trace view, trace frame or edit-event dialog over a trace with a document)" : ": no such window or control"));
        return false;
    }

    /// <summary>The control of an open window with the id (the latest window first); id+n is the nth window after it.</summary>
    private static Win32Window Control(string id)
    {
        string[] idNext = id.Split('+');
        int nID, next = 0;
        var open = WindowTemplates.Windows;
        for (int i = open.Count - 1; i >= 0 && int.TryParse(idNext[0], out nID) && (idNext.Length == 1 || int.TryParse(idNext[1], out next) && next >= 0); i--)
        {
            Win32Window control = Win32.Get(Win32.FindChild(open[i].hWnd, nID));
            List<Win32Window> siblings = Win32.Children(open[i].hWnd);
            if (control != null && siblings.IndexOf(control) + next < siblings.Count)
            {
                return siblings[siblings.IndexOf(control) + next];
            }
        }
        return null;
    }

    /// <summary>
    /// Binds a Module1 routine's parameters: each pointer to an open object's type gets that object
    /// (the graph, the graph view, the trace-list frame and list view, the current trace's document and its trace,
    /// the latest open window of the type, or of any for CWnd and CDialog, an open power meter view's
    /// document); the others take the typed arguments, and pointers left out at the end are null.
    /// The first must be an open object.
    /// </summary>
    private static unsafe bool Bind(CTraceListFrame frame, string[] parts, ParameterInfo[] parameters, object[] args)
    {
        var typed = new List<int>();
        var open = WindowTemplates.Windows;
        int doc = frame.m_pView.m_pGraph.m_nDocument;
        for (int i = 0; i < parameters.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            Type[] objects = { typeof(CTraceGraph*), typeof(CTraceGraphView*), typeof(CTraceListFrame*), typeof(CTraceListView*), typeof(CTraceDoc*), typeof(CT6*), typeof(CPowerMeterDoc*) };
            int w = type.IsPointer ? open.FindLastIndex(o => o.Type == type.GetElementType() || type == typeof(CWnd*) || type == typeof(CDialog*) || o.Type == typeof(CPowerMeterView) && type == objects[6]) : -1;
            nint[] images = { frame.m_pView.m_pGraph.m_pThis, frame.m_pView.m_pThis, frame.m_pThis, frame.m_pListView.m_pThis, doc, doc == 0 ? 0 : doc + 216, w < 0 ? 0 : *(int*)(open[w].Image + 116) };
            int k = Array.IndexOf(objects, type);
            nint image = k >= 0 && k < 6 ? images[k] : w < 0 ? 0 : k == 6 ? images[6] : open[w].Image;
            if (image != 0)
            {
                args[i] = Pointer.Box((void*)image, type);
            }
            else if (i == 0 || k >= 0 || type.IsPointer && WindowTemplates.IsWindow(type.GetElementType().Name))
            {
                return false;
            }
            else
            {
                typed.Add(i);
            }
        }
        int count = typed.Count;
        while (count > parts.Length - 1 && parameters[typed[count - 1]].ParameterType.IsPointer)
        {
            args[typed[--count]] = Pointer.Box(null, parameters[typed[count]].ParameterType);
        }
        var values = new object[count];
        if (count < parts.Length - 1 || !TryParse(parts, typed.GetRange(0, count).ConvertAll(i => parameters[i]).ToArray(), values, 0))
        {
            return false;
        }
        for (int i = 0; i < count; i++)
        {
            args[typed[i]] = values[i];
        }
        return true;
    }

    private static int s_messageBoxesShown, s_promptsShown;

    private static string Items(Win32Window list)
    {
        string items = string.Join("|", list.Items.ConvertAll(item => item.Text));
        return items.Trim('|').Length == 0 ? "" : " items=" + items;
    }

    /// <summary>
    /// Prints each open window but an ended dialog: its type, its named members, then its controls (id, class, text, a
    /// button's check, a list's selection and item count, enabled, shown); then any message box
    /// shown since.
    /// </summary>
    public static unsafe void PrintWindows(TextWriter output)
    {
        foreach (var (type, image, hWnd) in WindowTemplates.Windows.FindAll(w => Win32.Get(w.hWnd).Visible || Win32.Get(w.hWnd).Parent != 0))
        {
            object members = Marshal.PtrToStructure(image, type);
            output.Write("{0} shown={1}", type.Name, Win32.Get(hWnd).Visible ? 1 : 0);
            foreach (FieldInfo field in type.GetFields())
            {
                if (field.FieldType.IsPrimitive || field.FieldType.IsEnum || field.FieldType == typeof(CString))
                {
                    object value = field.FieldType == typeof(CString) ? "\"" + CString.Get((CString*)(image + Marshal.OffsetOf(type, field.Name))) + "\"" : field.GetValue(members);
                    output.Write(string.Format(CultureInfo.InvariantCulture, " {0}={1}", field.Name, value));
                }
            }
            output.WriteLine();
            int id = 0, next = 0;
            foreach (Win32Window c in Win32.Children(hWnd))
            {
                next = c.Id != 0 ? 0 : next + 1;
                id = c.Id != 0 ? c.Id : id;
                output.WriteLine("  {0}{1} {2} \"{3}\"{4}{5} enabled={6} shown={7}", id, next == 0 ? "" : "+" + next, c.ClassName, c.Text,
                    c.ClassName == "Button" ? " check=" + c.Check : "", c.Items.Count > 0 ? " sel=" + c.CurSel + "/" + c.Items.Count + Items(c) : "", c.Enabled ? 1 : 0, c.Visible ? 1 : 0);
            }
        }
        for (; s_messageBoxesShown < Win32.MessageBoxes.Count; s_messageBoxesShown++)
        {
            string text = Win32.MessageBoxes[s_messageBoxesShown].Text;
            output.WriteLine("message box: " + (text.Length == 0 && s_promptsShown < Module1.AfxMessageBoxPromptIds.Count ? "string " + Module1.AfxMessageBoxPromptIds[s_promptsShown++] : text));
        }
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
