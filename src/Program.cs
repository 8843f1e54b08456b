// The start: opens the trace-list window with the traces named on the command line, then runs the
// frame's and the view's handlers named on standard input, one per line, printing the window after
// each.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;

public static class Program
{
    private const uint WS_CHILD = 0x40000000;

    public static int Main(string[] args)
    {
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
    public static CTraceListFrame OpenWindow(string[] traces)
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
            doc.AddTraceToDoc(doc.CreateEvent(name, 12));
        }
        view.SetEventList(doc.m_traceList);
        view.m_pGraph.SetTraceList(doc.m_traceList);
        view.m_pThumb.SimulateScrollBarPos(doc.m_traceList);
        frame.InitialUpdateFrame(doc, 1);
        view.OnSize(0, 800, 600);
        return frame;
    }

    /// <summary>Runs one command line: a public handler of the frame or the view and its int arguments.</summary>
    public static bool Execute(CTraceListFrame frame, string line, TextWriter output)
    {
        string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        var args = new object[parts.Length - 1];
        foreach (object target in new object[] { frame, frame.m_pView })
        {
            foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (method.Name != parts[0] || parameters.Length != args.Length || !TryParse(parts, parameters, args))
                {
                    continue;
                }
                try
                {
                    method.Invoke(target, args);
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

    private static bool TryParse(string[] parts, ParameterInfo[] parameters, object[] args)
    {
        for (int i = 0; i < parameters.Length; i++)
        {
            int value;
            Type type = parameters[i].ParameterType;
            if ((type != typeof(int) && !type.IsEnum) || !int.TryParse(parts[i + 1], out value))
            {
                return false;
            }
            args[i] = type.IsEnum ? Enum.ToObject(type, value) : value;
        }
        return true;
    }

    /// <summary>
    /// Prints what the window shows: each frame command's update state, the header's and the
    /// thumbnail's visibility, and the graph's extents, cursors, event mode, grid and current trace.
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
        output.WriteLine("header={0} thumb={1}", view.m_pHeader.IsWindowVisible(), view.m_pThumb.IsWindowVisible());
        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "origin={0},{1} extent={2},{3} cursors={4},{5} mode={6} grid={7} trace={8}",
            graph.m_dOriginX, graph.m_dOriginY, graph.m_dExtentX, graph.m_dExtentY, graph.m_dLeftCursor,
            graph.m_dRightCursor, graph.m_eventMode, graph.m_bGrid, graph.m_nCurrentTrace));
    }
}
