// Stand-in for the Win32 window manager: a table of windows keyed by an int HWND, holding what the
// program sets and asks (class, id, parent, style, text, check state, list items, position ...).
using System.Collections.Generic;

public sealed class Win32Window
{
    public int hWnd;
    public string ClassName = "";
    public int Id;
    public int Parent;
    public uint Style;
    public uint ExStyle;
    public string Text = "";
    public int Check;
    public bool Visible;
    public bool Enabled = true;
    public tagRECT Rect;
    public readonly List<Win32ListItem> Items = new List<Win32ListItem>();
    public int CurSel = -1;
    public int Pos;
    public int RangeMin;
    public int RangeMax = 100;
    public int DefaultId;
    public int ImageList;
    public readonly Dictionary<int, int> ItemHeights = new Dictionary<int, int>();
}

public sealed class Win32ListItem
{
    public string Text = "";
    public int Data;
    public bool Selected;
    public int State;
}

public static partial class Win32
{
    private static readonly Dictionary<int, Win32Window> s_windows = new Dictionary<int, Win32Window>();
    private static int s_nextHandle = 0x100;

    /// <summary>Creates a window in the table and returns its handle.</summary>
    public static int Create(string className, string text, uint style, int parent, int id)
    {
        int hWnd = s_nextHandle += 4;
        s_windows[hWnd] = new Win32Window
        {
            hWnd = hWnd, ClassName = className ?? "", Text = text ?? "", Style = style, Parent = parent, Id = id,
            Visible = (style & 0x10000000u) != 0,
        };
        return hWnd;
    }

    /// <summary>The window of a handle, or null for 0 or a destroyed handle.</summary>
    public static Win32Window Get(int hWnd)
    {
        Win32Window wnd;
        s_windows.TryGetValue(hWnd, out wnd);
        return wnd;
    }

    public static void Destroy(int hWnd)
    {
        s_windows.Remove(hWnd);
    }

    /// <summary>The child of parent with the control id, or 0.</summary>
    public static int FindChild(int parent, int id)
    {
        foreach (Win32Window wnd in s_windows.Values)
        {
            if (wnd.Parent == parent && wnd.Id == id)
            {
                return wnd.hWnd;
            }
        }
        return 0;
    }

    /// <summary>The children of parent in creation (tab) order.</summary>
    public static List<Win32Window> Children(int parent)
    {
        var children = new List<Win32Window>();
        foreach (Win32Window wnd in s_windows.Values)
        {
            if (wnd.Parent == parent)
            {
                children.Add(wnd);
            }
        }
        children.Sort((a, b) => a.hWnd.CompareTo(b.hWnd));
        return children;
    }
}
