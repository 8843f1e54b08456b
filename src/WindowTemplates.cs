using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// The program's other windows (dialogs, pages, views, the event window) and their templates in
/// their plainest form, as BarTemplates holds the bars': per window its DDX map, what runs once it
/// is created (its OnInitDialog or OnInitialUpdate; CDialog's by default) and its controls in
/// template order, no text. A control is its kind and id: C check box, R radio button starting a
/// group (r the group's next button, which has no id), B push button, E edit, K combo box, L list
/// box, U spin, T tab, P progress, S static; "*n" gives it n items. The kinds are those the DDX
/// routines imply (DDX_Text an edit, DDX_Check a check box ...); a bound control whose kind no
/// routine shows is a static. Radio groups have two buttons where no routine shows more.
/// </summary>
public static unsafe class WindowTemplates
{
    private const string Kinds = "CRrBEKLUTPS";
    private static readonly string[] s_classes =
    {
        "Button", "Button", "Button", "Button", "Edit", "ComboBox", "ListBox", "msctls_updown32",
        "SysTabControl32", "msctls_progress32", "Static",
    };

    /// <summary>The exception settings of the batch page and exception dialog (their DDX maps).</summary>
    private const string Exceptions =
        "C1134 C1135 C1136 C1137 C1138 C1139 C1140 C1141 C1142 C1143 C1144 C1145 C1148 C1147 "
        + "C1152 E1311 C1153 E1312 C1154 E1313 C1156 E1315 E1317 C1157 E1316 C1158 E1319 C1326 "
        + "C1159 C1340 C1339 C1162 E1320 E1321 C1160 C1161 C1322 C1155 E1314 C1163 E1335 C1327 "
        + "C1391";

    private static readonly (string Type, string Ddx, string Init, string Controls)[] s_templates =
    {
        ("CAboutDlg", "DoDataExchange", null, "E1011 E1012 E1013 E1304 E1305 E1306 E1403"),
        ("CAnalysisPage", "DoDataExchange", "Refresh",
            "S1166 S1092 S1167 S1165 S1112 L1109 E1100 E1163 E1098 E1164 E1099 E1162 E1141 E1102"),
        ("CAnalysisProgress", "DoDataExchange", null, "P1156 E1157"),
        ("CAuto1BiAdvancedPage", "DoDataExchange", null, "C1136 C1135 R1134 r C1210 E1214 E1215 R1133 r"),
        ("CAuto1BiExceptPage", "DoDataExchange", null, Exceptions),
        ("CAuto1BiGeneralPage", "DoDataExchange", "OnInitDialog",
            "C1134 C1135 C1494 C1137 E1354 E1268 E1374 E1269 E1503 E1504 E1370 E1371 E1372 E1299 "
            + "E1300 E1280 E1281 E1282 E1283 C1516"),
        ("CAuto1BiTemplatePage", "DoDataExchange", null, "E1378 E1381 C1134 R1132 r"),
        ("CBatchPrintPage", "DoDataExchange", null, "C1134 C1139 C1136 C1137 C1135 R1159 r C1200 E1384"),
        ("CBiDirPrintPage", "DoDataExchange", null, "C1135 C1137 C1388 C1134 C1139 R1132 r"),
        ("CBiDirPrintSpec", "DoDataExchange", "OnInitDialog",
            "E1269 E1354 E1282 E1283 E1280 E1281 E1276 R1389 r E1295 E1293"),
        // Combo 1210 has an item for each entry of the table that GetSelectedValue reads at its index.
        ("CDialogBatchTraceProc", "DoDataExchange", null,
            "C1140 C1186 C1172 E1180 E1181 E1169 E1165 R1190 r C1184 C1205 C1177 C1227 C1226 C1229 "
            + "K1210*16 C1134 C1222 C1219 E1223 E1220 C1135 C1139 C1425 R1132 r C1137 C1518 E1521 "
            + "E1519 E1161 E1307"),
        ("CDirectorySelect", null, null, ""),
        ("CDlgApplyFASTemplate", "DoDataExchange", "OnInitDialog", "C1205 R1134 r C1210 E1214 E1215 R1133 r"),
        ("CDlgGenProgress", "DoDataExchange", null, "P1201 E1202 E1203"),
        ("CDlgUpgrade", "gjb", null, "E1251 E1248 E1257"),
        // The first commit names no control of the edit-event dialog: its values take the ids of
        // the event window's (start 1123, end 1124, loss 1112, reflectance 1111); 1105 is its type
        // combo.
        ("CEditEvent", "EditEventDataExchange", "EditEventInitDialog",
            "K1105 E1123 E1124 E1112 E1111"),
        ("CEventWindow", "DoDataExchange", "OnInitDialog",
            "E1112 B1179 B1103 B1116 B1118 B1104 E1120 E1123 E1124 E1111"),
        ("CExceptionDlg", "DoDataExchange", null, Exceptions),
        ("CPowerMeterView", "DoDataExchange", null, "E1316 E1320 E1315 E1317 E1319 E1318"),
        ("CPreferenceDisplay", null, null, ""),
        ("CPreferenceLanguage", "DoDataExchange", null, "K1408 K1210"),
        ("CPreferenceP6PMT", "DoDataExchange", null, "R1132 r C1135"),
        ("CPreferencesAnalysis", "DoDataExchange", null,
            "U1144 U1142 U1146 U1148 U1145 U1143 U1147 U1149 R1136 r R1241 r C1138 C1139 C1140 "
            + "E1364 E1366 E1529 C1134"),
        ("CPreferencesDialog", null, null, ""),
        ("CPreferencesTimeDate", "DoDataExchange", "OnInitDialog", "R1132 r R1135 r C1134"),
        ("CPreferencesUnits", "DoDataExchange", "OnInitDialog", "R1060 r"),
        ("CPrintViewPage", "DoDataExchange", "OnInitDialog OnSetActive", "C1149 C1153 C1152 C1150 R1157 r C1151 R1155 r"),
        // The panels that HidePanel names.
        ("CPrintWhatDlg", "DoDataExchange", "OnInitDialog",
            "R1170 r E1299 E1300 E1373 E1370 E1371 E1372 C1134 S1143 S1144 S1133 S1132"),
        ("CPurchaseDlg", "huw", null, ""),
        ("CTraceFrame", null, null, ""),
        ("CTraceView", "DoDataExchange", null, "T1071*2"),
    };

    private static readonly List<(Type Type, nint Image, int hWnd)> s_open =
        new List<(Type, nint, int)>();

    /// <summary>The windows open, oldest first (a window that is gone is dropped).</summary>
    public static List<(Type Type, nint Image, int hWnd)> Windows
    {
        get
        {
            s_open.RemoveAll(w => Win32.Get(w.hWnd) == null);
            return s_open;
        }
    }

    public static string[] Names
    {
        get { return Array.ConvertAll(s_templates, t => t.Type); }
    }

    public static bool IsWindow(string name)
    {
        return Array.Exists(s_templates, t => t.Type == name);
    }

    /// <summary>
    /// Creates a window of the type as the window manager does from its template: the image, its
    /// window (shown, but for a page under its parent) with the template's controls, joined
    /// to its DDX map so that UpdateData runs it.
    /// </summary>
    public static byte* Create(string name, int hParent = 0)
    {
        var row = Array.Find(s_templates, t => t.Type == name);
        Type type = typeof(WindowTemplates).Assembly.GetType(name);
        byte* image = (byte*)Module1.@new((uint)Marshal.SizeOf(type));
        uint shown = WS_VISIBLE;
        if (hParent != 0)
        {
            shown = WS_CHILD;
            if (!name.EndsWith("Page"))
            {
                shown |= WS_VISIBLE;
            }
        }
        int hWnd = Win32.Create("#32770", "", shown, hParent, 0);
        *(int*)(image + 32) = hWnd;
        foreach (string control in row.Controls.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            int kind = Kinds.IndexOf(control[0]);
            string[] idItems = control.Substring(1).Split('*');
            uint style = WS_CHILD | WS_VISIBLE;
            if (kind != 2)
            {
                style |= WS_GROUP;
            }
            if (kind < 9)
            {
                style |= WS_TABSTOP;
            }
            if (kind == 0)
            {
                style |= 3;
            }
            else if (kind < 3)
            {
                style |= 9;
            }
            int id = idItems[0].Length == 0 ? 0 : int.Parse(idItems[0]);
            int h = Win32.Create(s_classes[kind], "", style, hWnd, id);
            for (int i = idItems.Length > 1 ? int.Parse(idItems[1]) : 0; i > 0; i--)
            {
                Win32.Get(h).Items.Add(new Win32ListItem());
            }
        }
        if (row.Ddx != null)
        {
            MethodInfo ddx = Routine(row.Ddx, type);
            Module1.RegisterDataExchange((CWnd*)image, (w, dx) => Call(ddx, w, dx));
        }
        s_open.Add((type, (nint)image, hWnd));
        return image;
    }

    /// <summary>
    /// What DoModal (OnInitDialog) or OnInitialUpdate runs once the window is created.
    /// </summary>
    public static void Init(string name, byte* image)
    {
        string init = Array.Find(s_templates, t => t.Type == name).Init;
        if (init == null)
        {
            init = "OnInitDialog";
        }
        foreach (string routine in init.Split(' '))
        {
            Call(Routine(routine, typeof(WindowTemplates).Assembly.GetType(name)), image, null);
        }
    }

    /// <summary>
    /// Opens a window of the type as the program does. A view gets its document: the trace view
    /// (alone or in its trace frame, which holds the trace's list element) the trace's, the power
    /// meter view a new one; the edit-event dialog edits a new event of the trace. The folder
    /// browser's window is the shell's, which calls BrowseCallbackProc when it starts.
    /// </summary>
    public static byte* Open(string name, int document, int element, int hParent = 0)
    {
        if (name == "CEditEvent")
        {
            return EditEvent((CTraceDoc*)document, null, 0);
        }
        if (name == "CDirectorySelect")
        {
            byte* select = (byte*)Module1.@new((uint)sizeof(CDirectorySelect));
            int hSelect = Win32.Create("#32770", "", WS_VISIBLE, 0, 0);
            s_open.Add((typeof(CDirectorySelect), (nint)select, hSelect));
            Module1.BrowseCallbackProc((HWND__*)s_open[s_open.Count - 1].hWnd, 1, 0, (int)select);
            return select;
        }
        byte* image = Create(name, hParent);
        int hWnd = *(int*)(image + 32);
        if (name == "CTraceFrame")
        {
            *(int*)(image + 280) = element;
            byte* view = Open("CTraceView", document, element, hWnd);
            Module1.SetActiveView((CFrameWnd*)image, (CView*)view);
        }
        if (name == "CTraceView" || name == "CPowerMeterView")
        {
            if (name == "CPowerMeterView")
            {
                document = (int)Module1.@new((uint)sizeof(CPowerMeterDoc));
            }
            *(int*)(image + 116) = document;
            Module1.AddTail((CPtrList*)(document + 44), image);
        }
        Init(name, image);
        if (name == "CTraceView")
        {
            // Its pages: a first page whose kind the first commit does not hold, and the analysis
            // page.
            byte* first = (byte*)Module1.@new(148);
            *(int*)(first + 32) = Win32.Create("#32770", "", WS_CHILD, hWnd, 0);
            // One control, so that a focus set on this page has a first tab stop (ActivatePage).
            Win32.Create("Edit", "", WS_CHILD | WS_VISIBLE | WS_TABSTOP, *(int*)(first + 32), 0);
            byte* page = Create("CAnalysisPage", hWnd);
            *(int*)(page + 164) = (int)image;
            *(int*)(image + 192) = (int)first;
            *(int*)(image + 196) = (int)page;
            Init("CAnalysisPage", page);
            Module1.SelectPage((CTraceView*)image, 0);
        }
        return image;
    }

    /// <summary>
    /// Opens the edit-event dialog over a trace for its event nEvent (0: a new one), from an
    /// analysis page or none.
    /// </summary>
    public static byte* EditEvent(CTraceDoc* document, CAnalysisPage* page, int nEvent)
    {
        CEditEvent* edit = (CEditEvent*)Create("CEditEvent");
        CT6* trace = &document->m_trace;
        edit->m_pDoc = (int)document;
        edit->m_pPage = (int)page;
        edit->m_nEvent = nEvent;
        if (nEvent > 0)
        {
            edit->m_dStart = Module1.GetEventStart(trace, nEvent);
            edit->m_dEnd = Module1.GetEventEnd(trace, nEvent);
            edit->m_dLoss = Module1.GetEventLoss(trace, nEvent);
            edit->m_dReflectance = Module1.GetEventReflectance(trace, nEvent);
        }
        Init("CEditEvent", (byte*)edit);
        return (byte*)edit;
    }

    /// <summary>
    /// The routine of the name on the window's type (of its overloads, the one with the fewest
    /// parameters), else CDialog's.
    /// </summary>
    private static MethodInfo Routine(string name, Type type)
    {
        MethodInfo[] routines = Array.FindAll(typeof(Module1).GetMethods(BindingFlags.Static
            | BindingFlags.Public | BindingFlags.NonPublic), m => m.Name == name);
        Array.Sort(routines, (a, b) => a.GetParameters().Length - b.GetParameters().Length);
        MethodInfo routine = Array.Find(routines,
            m => m.GetParameters()[0].ParameterType == type.MakePointerType());
        if (routine == null)
        {
            routine = Array.Find(routines,
                m => m.GetParameters()[0].ParameterType == typeof(CDialog*));
        }
        return routine;
    }

    /// <summary>
    /// Calls a routine with an image (and a second pointer), its exceptions unwrapped as a direct
    /// call's.
    /// </summary>
    private static void Call(MethodInfo routine, void* image, void* argument)
    {
        ParameterInfo[] parameters = routine.GetParameters();
        object[] args = { Pointer.Box(image, parameters[0].ParameterType) };
        if (parameters.Length > 1)
        {
            args = new[] { args[0], Pointer.Box(argument, parameters[1].ParameterType) };
        }
        routine.Invoke(null, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}
