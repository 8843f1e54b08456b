// The start: opens the trace-list window with the traces named on the command line, then runs the
// frame's and the view's handlers, Module1 routines and the commands on the program's other windows
// named on standard input, one per line, printing the windows after each.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

public static class Program
{
    public static unsafe int Main(string[] args)
    {
        // The C++/CLI module's start-up, as the runtime runs it before the program; its unload
        // handler runs when the process exits.
        CrtImplementationDetails.LanguageSupport support;
        Module1.Construct(&support);
        try
        {
            Module1.Initialize(&support);
        }
        finally
        {
            Module1.Destruct(&support);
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
    /// the graph view with its panes and the trace list view, with the named traces in the
    /// document.
    /// </summary>
    public static unsafe CTraceListFrame OpenWindow(string[] traces)
    {
        var doc = new CTraceListDoc();
        doc.OnNewDocument();
        doc.InitializeDocu();
        var frame = new CTraceListFrame();
        var rect = new tagRECT { right = 800, bottom = 600 };
        frame.Create(null, "", 0, rect, null, 0);
        var view = new CTraceGraphView();
        view.Create(null, "", WS_CHILD | WS_VISIBLE, rect, frame, 0xE900);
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
        view.MoveWindow(rect);
        return frame;
    }

    /// <summary>
    /// Runs one command line: a public handler of the frame, the view or one of its panes (graph,
    /// header, thumbnail, footer), the document or an open window, a Module1 routine (Bind) or
    /// Win32.SetKeyState, with its arguments (numbers, a point as x,y, or a word; optional ones may
    /// be left out). A name such as Thumb.OnLButtonDown picks the one of Frame, View, Graph,
    /// Header, Thumb, Footer, Doc, Module1, Win32 or an open window's type.
    /// </summary>
    public static unsafe bool Execute(CTraceListFrame frame, string line, TextWriter output)
    {
        string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        List<(Type Type, nint Image, int hWnd)> open = Reached();
        bool? windowCommand = ExecuteWindowCommand(frame, parts, open, output);
        if (windowCommand != null)
        {
            return windowCommand.Value;
        }
        CTraceGraphView view = frame.m_pView;
        var names = new List<string>
        {
            "Frame", "View", "Graph", "Header", "Thumb", "Footer", "Doc", "Module1", "Win32",
        };
        var targets = new List<object>
        {
            frame, view, view.m_pGraph, view.m_pHeader, view.m_pThumb, view.m_pFooter, frame.m_pDoc,
            typeof(Module1), typeof(Win32),
        };
        // Then the open windows, the latest first, whose own methods act on their images.
        for (int w = open.Count - 1; w >= 0; w--)
        {
            names.Add(open[w].Type.Name);
            targets.Add(open[w]);
        }
        int dot = parts[0].IndexOf('.');
        string name = parts[0].Substring(dot + 1);
        string prefix = parts[0].Substring(0, Math.Max(dot, 0));
        string found = null;
        for (int t = 0; t < targets.Count; t++)
        {
            object target = targets[t];
            // A Module1 routine's overload may be named by its first parameter's type: CT6.GetRange.
            bool overload = dot >= 0 && names[t] == "Module1" && prefix != "Module1";
            if (dot >= 0 && prefix != names[t] && !overload)
            {
                continue;
            }
            MethodInfo[] methods = Methods(target);
            if (names[t] == "Module1")
            {
                List<(Type Type, nint Image)> known = Known(frame, open);
                methods = methods.OrderBy(m => Rank(m, known)).ToArray();
            }
            foreach (MethodInfo method in methods)
            {
                if (overload && (method.GetParameters().Length == 0
                    || method.GetParameters()[0].ParameterType.Name.TrimEnd('*') != prefix))
                {
                    continue;
                }
                // Of Win32's members, under Module1's names too, only SetKeyState is typed (and a
                // Module1 overload named by its type).
                bool win32 = typeof(Win32).GetMember(name, BindingFlags.Static | BindingFlags.Public
                    | BindingFlags.NonPublic).Length > 0;
                if (method.Name != name || win32 && name != "SetKeyState" && !overload)
                {
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                var args = new object[parameters.Length];
                var after = new List<Action<TextWriter>>();
                string[] types = Array.ConvertAll(parameters, p => p.ParameterType.Name);
                found = name + "(" + string.Join(", ", types) + ")";
                bool bound;
                if (names[t] == "Module1")
                {
                    bound = Bind(frame, parts, open, parameters, args, after);
                }
                else
                {
                    bound = parameters.Length >= parts.Length - 1
                        && TryParse(parts, parameters, args);
                }
                if (!bound)
                {
                    continue;
                }
                if (target == frame && !IsEnabled(frame, method.Name))
                {
                    // As MFC's CWnd::OnCommand does, a command that its update handler disables
                    // is not routed.
                    output.WriteLine("ignored: " + parts[0] + " is disabled");
                    return false;
                }
                try
                {
                    object result = Invoke(method, target, args);
                    if (method.ReturnType.IsPrimitive || method.ReturnType.IsEnum)
                    {
                        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} = {1}",
                            parts[0], result));
                    }
                    after.ForEach(print => print(output));
                    return true;
                }
                catch (TargetInvocationException e)
                {
                    output.WriteLine("error: " + parts[0] + ": " + e.InnerException.Message);
                    return false;
                }
            }
        }
        if (found == null)
        {
            output.WriteLine("error: unknown command " + parts[0]);
        }
        else
        {
            output.WriteLine("error: " + parts[0] + ": the arguments or open objects do not fit "
                + found);
        }
        return false;
    }

    private static MethodInfo[] Methods(object target)
    {
        if (target is Type)
        {
            return ((Type)target).GetMethods(BindingFlags.Static | BindingFlags.Public
                | BindingFlags.NonPublic);
        }
        if (target is ValueTuple<Type, nint, int>)
        {
            return ((ValueTuple<Type, nint, int>)target).Item1.GetMethods(BindingFlags.Public
                | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        }
        return target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance);
    }

    /// <summary>Calls the method; an open window's own runs on its image.</summary>
    private static object Invoke(MethodInfo method, object target, object[] args)
    {
        if (target is ValueTuple<Type, nint, int>)
        {
            var window = (ValueTuple<Type, nint, int>)target;
            object members = Marshal.PtrToStructure(window.Item2, window.Item1);
            object result = method.Invoke(members, args);
            Marshal.StructureToPtr(members, window.Item2, false);
            return result;
        }
        return method.Invoke(target, args);
    }

    private static bool IsEnabled(CTraceListFrame frame, string handler)
    {
        MethodInfo update = typeof(CTraceListFrame).GetMethod("OnUpdate" + handler.Substring(2),
            new[] { typeof(CCmdUI) });
        var cmdUI = new CCmdUI();
        if (update != null)
        {
            update.Invoke(frame, new object[] { cmdUI });
        }
        return cmdUI.m_bEnabled != 0;
    }

    private static unsafe bool TryParse(string[] parts, ParameterInfo[] parameters, object[] args)
    {
        for (int i = 0; i < parameters.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            if (i + 1 >= parts.Length)
            {
                // A left-out trailing object or pointer argument is passed as null; a number, word
                // or point is needed.
                args[i] = parameters[i].IsOptional ? parameters[i].DefaultValue : null;
                bool value = type.IsPrimitive || type.IsEnum || type == typeof(string)
                    || type == typeof(CPoint);
                if (!parameters[i].IsOptional && value)
                {
                    return false;
                }
                continue;
            }
            string text = parts[i + 1];
            string[] xy = text.Split(',');
            int x, y;
            double d;
            if (type == typeof(string))
            {
                args[i] = text;
            }
            else if (type == typeof(sbyte*) || type == typeof(char*) || type == typeof(CString*))
            {
                args[i] = Pointer.Box(Text(type, text), type);
            }
            else if ((type == typeof(CPoint) || type == typeof(CPoint*)) && xy.Length == 2
                && int.TryParse(xy[0], out x) && int.TryParse(xy[1], out y))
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
            else if ((type.IsPrimitive || type.IsEnum)
                && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                try
                {
                    if (type.IsEnum)
                    {
                        args[i] = Enum.ToObject(type, (int)d);
                    }
                    else
                    {
                        args[i] = Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
                    }
                }
                catch (OverflowException)
                {
                    return false;
                }
                catch (InvalidCastException)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>A word in the arena as a text pointer holds it: 0-ended, or in a CString.</summary>
    private static unsafe void* Text(Type type, string text)
    {
        if (type == typeof(CString*))
        {
            CString* str = (CString*)Module1.@new((uint)sizeof(CString));
            CString.Set(str, text);
            return str;
        }
        byte[] bytes = Encoding.Latin1.GetBytes(text + "\0");
        if (type == typeof(char*))
        {
            bytes = Encoding.Unicode.GetBytes(text + "\0");
        }
        byte* buffer = (byte*)Module1.@new((uint)bytes.Length);
        Marshal.Copy(bytes, 0, (nint)buffer, bytes.Length);
        return buffer;
    }

    /// <summary>
    /// The commands on the program's other windows: Open a window type, Close the top-level window
    /// opened last (with its windows), Type text into a control (a spin control's position), Check
    /// a button (0, 1 or 2) and Pick an item (its index) by control id (a radio group's unnamed
    /// button as the group's id +n, 1190+1), and Key a virtual key (with a message, WM_KEYDOWN
    /// unless given) through the PreTranslateMessage routines of the open windows from the focus
    /// up, as the message loop does (from the window opened last when the focus is outside it). An
    /// ended dialog takes no input. Null for any other command.
    /// </summary>
    private static unsafe bool? ExecuteWindowCommand(CTraceListFrame frame, string[] parts,
        List<(Type Type, nint Image, int hWnd)> open, TextWriter output)
    {
        Win32Window control = null;
        if (parts.Length > 1 && (parts[0] == "Type" || parts[0] == "Check" || parts[0] == "Pick"))
        {
            control = Control(parts[1], open);
        }
        int n;
        uint message = 256;
        int doc = frame.m_pView.m_pGraph.m_nDocument;
        bool overTrace = parts.Length == 2
            && (parts[1] == "CTraceView" || parts[1] == "CTraceFrame" || parts[1] == "CEditEvent");
        int last = WindowTemplates.Windows.FindLast(w => Win32.Get(w.hWnd).Parent == 0).hWnd;
        if (parts[0] == "Open" && parts.Length == 2 && WindowTemplates.IsWindow(parts[1])
            && (doc != 0 || !overTrace))
        {
            CTrcListElement element =
                frame.m_pDoc.m_traceList[frame.m_pView.m_pGraph.m_nCurrentTrace];
            int image = 0;
            if (element != null)
            {
                image = (int)element.m_pThis;
            }
            WindowTemplates.Open(parts[1], doc, image);
        }
        else if (parts[0] == "Close" && last != 0)
        {
            Win32.DestroyWindow(last);
        }
        else if (parts[0] == "Type" && control != null && control.ClassName == "msctls_updown32"
            && parts.Length == 3 && int.TryParse(parts[2], out n))
        {
            Win32.Send(control.hWnd, UDM_SETPOS, 0, n);
        }
        else if (parts[0] == "Type" && control != null && control.ClassName != "msctls_updown32")
        {
            control.Text = string.Join(" ", parts, 2, parts.Length - 2);
        }
        else if (parts[0] == "Check" && control != null && parts.Length == 3
            && int.TryParse(parts[2], out n))
        {
            // A radio button checked unchecks the others of its group, as a click does.
            List<Win32Window> siblings = Win32.Children(control.Parent);
            int first = siblings.IndexOf(control);
            while (first > 0 && (siblings[first].Style & WS_GROUP) == 0)
            {
                first--;
            }
            bool radio = (control.Style & 0xF) == 9;
            for (int k = first; radio && n != 0 && k < siblings.Count; k++)
            {
                if (k != first && (siblings[k].Style & WS_GROUP) != 0)
                {
                    break;
                }
                if ((siblings[k].Style & 0xF) == 9)
                {
                    siblings[k].Check = 0;
                }
            }
            control.Check = n;
        }
        else if (parts[0] == "Pick" && control != null && parts.Length == 3
            && int.TryParse(parts[2], out n))
        {
            control.CurSel = n >= 0 && n < control.Items.Count ? n : -1;
        }
        else if (parts[0] == "Key" && open.Count > 0 && parts.Length >= 2
            && int.TryParse(parts[1], out n)
            && (parts.Length == 2 || uint.TryParse(parts[2], out message)))
        {
            return Key(open, n, message, output);
        }
        else if (Array.IndexOf(s_windowCommands, parts[0]) >= 0)
        {
            return Error(output, parts);
        }
        else
        {
            return null;
        }
        return true;
    }

    private static unsafe bool Key(List<(Type Type, nint Image, int hWnd)> open, int n,
        uint message, TextWriter output)
    {
        var msg = new tagMSG { message = message, wParam = (uint)n };
        int top = open.FindLast(w => Win32.Get(w.hWnd).Parent == 0).hWnd;
        int h = Win32.Focus, answer = 0;
        while (h != 0 && h != top)
        {
            h = Module1.GetParent(h);
        }
        h = h == top ? Win32.Focus : top;
        for (; h != 0 && answer == 0; h = Module1.GetParent(h))
        {
            int w = open.FindLastIndex(o => o.hWnd == h);
            if (w < 0)
            {
                continue;
            }
            Type type = open[w].Type.MakePointerType();
            MethodInfo[] routines =
                typeof(Module1).GetMethods(BindingFlags.Static | BindingFlags.NonPublic);
            MethodInfo routine = Array.Find(routines, m => m.ReturnType == typeof(int)
                && m.GetParameters().Length == 2 && m.GetParameters()[0].ParameterType == type
                && m.GetParameters()[1].ParameterType == typeof(tagMSG*));
            try
            {
                if (routine != null)
                {
                    object[] args =
                    {
                        Pointer.Box((void*)open[w].Image, type), Pointer.Box(&msg, typeof(tagMSG*)),
                    };
                    answer = (int)routine.Invoke(null, args);
                }
            }
            catch (TargetInvocationException e)
            {
                output.WriteLine("error: Key {0}: {1}", n, e.InnerException.Message);
                return false;
            }
        }
        output.WriteLine("Key {0} = {1}", n, answer);
        return true;
    }

    private static readonly string[] s_windowCommands =
    {
        "Open", "Close", "Type", "Check", "Pick", "Key",
    };

    private static bool Error(TextWriter output, string[] parts)
    {
        string why = ": no such window or control, or a value it does not take";
        if (parts[0] == "Open")
        {
            why = ": windows are " + string.Join(" ", WindowTemplates.Names)
                + " (a trace view, trace frame or edit-event dialog over a trace with a document)";
        }
        output.WriteLine("error: " + string.Join(" ", parts) + why);
        return false;
    }

    /// <summary>
    /// The open windows that take input: not those of a dialog that has ended (EndDialog, as its
    /// OK calls it for its DoModal to return).
    /// </summary>
    private static List<(Type Type, nint Image, int hWnd)> Reached()
    {
        return WindowTemplates.Windows.FindAll(o =>
        {
            Win32Window w = Win32.Get(o.hWnd);
            while (w.Parent != 0 && Win32.Get(w.Parent) != null)
            {
                w = Win32.Get(w.Parent);
            }
            return !w.Ended;
        });
    }

    /// <summary>
    /// The control of an open window with the id (the latest window first); id+n is the nth window
    /// after it.
    /// </summary>
    private static Win32Window Control(string id, List<(Type Type, nint Image, int hWnd)> open)
    {
        string[] idNext = id.Split('+');
        int nID, next = 0;
        if (!int.TryParse(idNext[0], out nID)
            || idNext.Length > 1 && (!int.TryParse(idNext[1], out next) || next < 0))
        {
            return null;
        }
        for (int i = open.Count - 1; i >= 0; i--)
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

    /// <summary>The open objects in the order they are found; an image 0 is one that is not open.</summary>
    private static unsafe List<(Type Type, nint Image)> Known(CTraceListFrame frame,
        List<(Type Type, nint Image, int hWnd)> open)
    {
        CTraceGraph graph = frame.m_pView.m_pGraph;
        var known = new List<(Type Type, nint Image)>();
        foreach (string name in WindowTemplates.Names)
        {
            Type window = typeof(WindowTemplates).Assembly.GetType(name);
            known.Add((window, open.FindLast(o => o.Type == window).Image));
        }
        nint latest = open.FindLast(o => true).Image;
        nint meter = known.Find(o => o.Type == typeof(CPowerMeterView)).Image;
        known.Add((typeof(CWnd), latest));
        known.Add((typeof(CDialog), latest));
        known.Add((typeof(CPowerMeterDoc), meter == 0 ? 0 : *(int*)(meter + 116)));
        known.Add((typeof(CTraceDoc), graph.m_nDocument));
        known.Add((typeof(CT6), (nint)graph.CurrentTrace));
        known.Add((typeof(CZoomStack), (nint)graph.ZoomStack));
        CObject[] objects = { graph, frame.m_pView, frame, frame.m_pListView, frame.m_pDoc };
        foreach (CObject o in objects)
        {
            known.Add((o.GetType(), o.m_pThis));
        }
        CTrcListElement current = frame.m_pDoc.m_traceList[graph.m_nCurrentTrace];
        known.Add((typeof(CTrcListElement), current == null ? 0 : current.m_pThis));
        return known;
    }

    /// <summary>
    /// Where a routine's first parameter finds its open object in that order (after them all when
    /// it finds none): of a name's overloads, the one on the object found first is tried first.
    /// </summary>
    private static int Rank(MethodInfo method, List<(Type Type, nint Image)> known)
    {
        ParameterInfo[] parameters = method.GetParameters();
        Type first = parameters.Length == 0 ? typeof(void) : parameters[0].ParameterType;
        Type element = first.IsPointer ? first.GetElementType() : first;
        int k = known.FindIndex(o => o.Image != 0 && element != typeof(CObject)
            && element.IsAssignableFrom(o.Type));
        return k < 0 ? known.Count : k;
    }

    private static readonly Dictionary<Type, nint> s_made = new Dictionary<Type, nint>();

    /// <summary>
    /// Binds a Module1 routine's parameters. The type of an open object, or a base of it, gets that
    /// object: the latest open window of the type (any for CWnd* and CDialog*), the power meter
    /// view's document, the current trace's document and trace, the graph's zoom stack, the graph,
    /// the graph view, the trace-list frame, list view and document, the current trace's element;
    /// a routine needing one that is not open does not bind. A CCmdUI* gets a new command UI and a
    /// pointer to numbers a zeroed buffer, both printed after the call; a pointer to another of the
    /// program's types, or to a class with an image, the image of one that the start makes once
    /// and keeps. The others take the typed arguments (a word for a text pointer or CString), and
    /// pointers left out at the end are null (a CString empty).
    /// </summary>
    private static unsafe bool Bind(CTraceListFrame frame, string[] parts,
        List<(Type Type, nint Image, int hWnd)> open, ParameterInfo[] parameters, object[] args,
        List<Action<TextWriter>> after)
    {
        List<(Type Type, nint Image)> known = Known(frame, open);
        var typed = new List<int>();
        for (int i = 0; i < parameters.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            Type element = type.IsPointer ? type.GetElementType() : type;
            string name = parameters[i].Name;
            int k = known.FindIndex(o => element != typeof(CObject)
                && element.IsAssignableFrom(o.Type)
                && (type.IsPointer || CObject.FromImage(o.Image) != null));
            if (k >= 0)
            {
                if (known[k].Image == 0)
                {
                    return false;
                }
                args[i] = CObject.FromImage(known[k].Image);
                if (type.IsPointer)
                {
                    args[i] = Pointer.Box((void*)known[k].Image, type);
                }
            }
            else if (type == typeof(CCmdUI*))
            {
                var cmdUI = new CCmdUI();
                args[i] = Pointer.Box((void*)cmdUI.m_pThis, type);
                after.Add(o => o.WriteLine("{0} enabled={1} checked={2}", name, cmdUI.m_bEnabled,
                    cmdUI.m_nCheck));
            }
            else if (type.IsPointer && element.IsPrimitive && element != typeof(sbyte)
                && element != typeof(char))
            {
                byte* buffer = (byte*)Module1.@new(64);
                args[i] = Pointer.Box(buffer, type);
                after.Add(o => o.WriteLine("{0} = {1}", name, Values(buffer, element)));
            }
            else if (type.IsPointer && (element.IsValueType && !element.IsPrimitive
                && element != typeof(void) && element != typeof(CPoint)
                && element != typeof(CString) || typeof(CObject).IsAssignableFrom(element)
                && element.GetConstructor(Type.EmptyTypes) != null))
            {
                if (!s_made.ContainsKey(element))
                {
                    s_made[element] = element.IsValueType
                        ? (nint)Module1.@new((uint)Marshal.SizeOf(element))
                        : ((CObject)Activator.CreateInstance(element)).m_pThis;
                }
                args[i] = Pointer.Box((void*)s_made[element], type);
            }
            else
            {
                typed.Add(i);
            }
        }
        int count = typed.Count;
        while (count > parts.Length - 1 && parameters[typed[count - 1]].ParameterType.IsPointer)
        {
            // A CString left out is an empty one.
            Type left = parameters[typed[--count]].ParameterType;
            args[typed[count]] = Pointer.Box(left == typeof(CString*) ? Text(left, "") : null, left);
        }
        var values = new object[count];
        ParameterInfo[] fill = typed.GetRange(0, count).ConvertAll(i => parameters[i]).ToArray();
        if (count < parts.Length - 1 || !TryParse(parts, fill, values))
        {
            return false;
        }
        for (int i = 0; i < count; i++)
        {
            args[typed[i]] = values[i];
        }
        return true;
    }

    /// <summary>The values a buffer holds, up to the last not 0 of the first eight.</summary>
    private static unsafe string Values(byte* buffer, Type type)
    {
        int size = Marshal.SizeOf(type), count = 1;
        for (int b = 0; b < 8 * size; b++)
        {
            if (buffer[b] != 0)
            {
                count = b / size + 1;
            }
        }
        var values = new string[count];
        for (int k = 0; k < count; k++)
        {
            object value = Marshal.PtrToStructure((nint)(buffer + k * size), type);
            values[k] = Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        return string.Join(",", values);
    }

    private static int s_messageBoxesShown, s_promptsShown;

    private static string Items(Win32Window list)
    {
        string items = string.Join("|", list.Items.ConvertAll(item => item.Text));
        return items.Trim('|').Length == 0 ? "" : " items=" + items;
    }

    /// <summary>
    /// Prints each open window, an ended dialog too: its type, its named members, then its
    /// controls (id, class, text, a button's check, a spin control's position, a list's selection
    /// and item count, enabled, shown); then any message box shown since.
    /// </summary>
    public static unsafe void PrintWindows(TextWriter output)
    {
        foreach (var (type, image, hWnd) in WindowTemplates.Windows)
        {
            object members = Marshal.PtrToStructure(image, type);
            output.Write("{0} shown={1}", type.Name, Win32.Get(hWnd).Visible ? 1 : 0);
            foreach (FieldInfo field in type.GetFields())
            {
                object value;
                if (field.FieldType == typeof(CString))
                {
                    CString* text = (CString*)(image + Marshal.OffsetOf(type, field.Name));
                    value = "\"" + CString.Get(text) + "\"";
                }
                else
                {
                    value = field.GetValue(members);
                }
                if (field.FieldType.IsPrimitive || field.FieldType.IsEnum
                    || field.FieldType == typeof(CString))
                {
                    output.Write(string.Format(CultureInfo.InvariantCulture, " {0}={1}", field.Name,
                        value));
                }
            }
            output.WriteLine();
            int id = 0, next = 0;
            foreach (Win32Window c in Win32.Children(hWnd))
            {
                next = c.Id != 0 ? 0 : next + 1;
                id = c.Id != 0 ? c.Id : id;
                output.Write("  {0}{1} {2} \"{3}\"", id, next == 0 ? "" : "+" + next, c.ClassName,
                    c.Text);
                if (c.ClassName == "Button")
                {
                    output.Write(" check=" + c.Check);
                }
                if (c.ClassName == "msctls_updown32")
                {
                    output.Write(" pos=" + c.Pos);
                }
                if (c.Items.Count > 0)
                {
                    output.Write(" sel=" + c.CurSel + "/" + c.Items.Count + Items(c));
                }
                output.WriteLine(" enabled={0} shown={1}", c.Enabled ? 1 : 0, c.Visible ? 1 : 0);
            }
        }
        for (; s_messageBoxesShown < Win32.MessageBoxes.Count; s_messageBoxesShown++)
        {
            string text = Win32.MessageBoxes[s_messageBoxesShown].Text;
            if (text.Length == 0 && s_promptsShown < Module1.AfxMessageBoxPromptIds.Count)
            {
                text = "string " + Module1.AfxMessageBoxPromptIds[s_promptsShown++];
            }
            output.WriteLine("message box: " + text);
        }
    }

    /// <summary>
    /// Prints what the window shows: each frame command's and the view's own update states, which
    /// panes, scale, events and markers show, the active view, the header's date, and the graph's
    /// extents, cursors, event mode, grid and current trace.
    /// </summary>
    public static void PrintState(CTraceListFrame frame, TextWriter output)
    {
        BindingFlags declared = BindingFlags.Public | BindingFlags.Instance
            | BindingFlags.DeclaredOnly;
        foreach (MethodInfo method in typeof(CTraceListFrame).GetMethods(declared))
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (method.Name.StartsWith("OnUpdate") && parameters.Length == 1
                && parameters[0].ParameterType == typeof(CCmdUI))
            {
                var cmdUI = new CCmdUI();
                method.Invoke(frame, new object[] { cmdUI });
                output.WriteLine("{0} enabled={1} checked={2}", method.Name.Substring(8),
                    cmdUI.m_bEnabled, cmdUI.m_nCheck);
            }
        }
        CTraceGraphView view = frame.m_pView;
        CTraceGraph graph = view.m_pGraph;
        string[] own =
        {
            "Labels", "Cursor", "Overlay", "MarkerMode", "MarkerClear", "NextEvent", "PrevEvent",
        };
        foreach (string name in own)
        {
            var cmdUI = new CCmdUI();
            typeof(CTraceGraphView).GetMethod("OnUpdate" + name)
                .Invoke(view, new object[] { cmdUI });
            output.WriteLine("View.{0} enabled={1} checked={2}", name, cmdUI.m_bEnabled,
                cmdUI.m_nCheck);
        }
        output.WriteLine(
            "header={0} thumb={1} scale={2} events={3} showmarkers={4} active={5} date={6}",
            view.m_pHeader.IsWindowVisible(), view.m_pThumb.IsWindowVisible(), view.m_bShowScale,
            graph.m_bShowEvents, graph.m_bShowMarkers, frame.GetActiveView(),
            Win32.Get(view.m_pHeader.GetDlgItem(1208).m_hWnd).Text);
        output.WriteLine(string.Format(CultureInfo.InvariantCulture,
            "origin={0},{1} extent={2},{3} cursors={4},{5} mode={6} grid={7} trace={8}",
            graph.m_dOriginX, graph.m_dOriginY, graph.m_dExtentX, graph.m_dExtentY,
            graph.m_dLeftCursor, graph.m_dRightCursor, graph.m_eventMode, graph.m_bGrid,
            graph.m_nCurrentTrace));
        tagRECT rect = view.m_pThumb.m_rectView;
        output.WriteLine(string.Format(CultureInfo.InvariantCulture,
            "event={0} lsa={1} zoomdepth={2} markers={3} overlaybin={4} thumbview={5},{6},{7},{8}"
            + " capture={9}", graph.m_nCurrentEvent, graph.m_nLsaState, graph.GetZoomDepth(),
            string.Join(",", graph.m_adMarker), view.m_pHeader.m_nOverlayBin, rect.left, rect.top,
            rect.right, rect.bottom,
            view.m_pThumb.m_bFixed != 0 && Win32.Capture == view.m_pThumb.m_hWnd ? 1 : 0));
        CTraceGraphFooter footer = view.m_pFooter;
        output.WriteLine("traces={0} footer={1}", string.Join(",", Names(frame.m_pDoc.m_traceList)),
            string.Join("|", footer.m_strStatus, footer.m_strXStatus, footer.m_strYStatus,
                footer.m_strXYStatus, footer.m_strMarkerLabel, footer.m_strMarkerXStatus,
                footer.m_strMarkerYStatus, footer.m_strSpliceLossStatus,
                footer.m_strDistanceStatus));
    }

    private static System.Collections.Generic.IEnumerable<string> Names(CTrcElementList list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            yield return list[i].m_strName;
        }
    }
}
