// Stand-in for user32 and kernel32 as the program calls them: messages answered from the window
// table, focus, capture, coordinates, the message queue, key states, message boxes, and module and
// resource loading (which finds no resource). Types in their 32-bit Win32 layouts.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct tagRECT
{
    public int left;
    public int top;
    public int right;
    public int bottom;
}

[StructLayout(LayoutKind.Sequential)]
public struct tagPOINT
{
    public int x;
    public int y;
}

[StructLayout(LayoutKind.Sequential)]
public struct tagMSG
{
    public int hwnd;
    public uint message;
    public uint wParam;
    public int lParam;
    public uint time;
    public tagPOINT pt;
}

[StructLayout(LayoutKind.Sequential)]
public struct tagSCROLLINFO
{
    public uint cbSize;
    public uint fMask;
    public int nMin;
    public int nMax;
    public uint nPage;
    public int nPos;
    public int nTrackPos;
}

/// <summary>NMHDR (hwndFrom, idFrom, code); read by offset only.</summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct tagNMHDR
{
}

/// <summary>MEASUREITEMSTRUCT; the routines read itemHeight (+16) and itemData (+20) by offset.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct tagMEASUREITEMSTRUCT
{
}

/// <summary>CREATESTRUCTW; passed through only.</summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
public struct tagCREATESTRUCTW
{
}

/// <summary>LVITEMW up to iIndent; pszText is a 4-byte slot holding the text's arena address.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct tagLVITEMW
{
    public uint mask;
    public int iItem;
    public int iSubItem;
    public uint state;
    public uint stateMask;
    public int pszText;
    public int cchTextMax;
    public int iImage;
    public int lParam;
    public int iIndent;
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct _GUID
{
    public uint Data1;
    public ushort Data2;
    public ushort Data3;
    public fixed byte Data4[8];
}

public struct HWND__
{
    public int unused;
}

public struct HINSTANCE__
{
    public int unused;
}

public struct HICON__
{
    public int unused;
}

public struct _IMAGELIST
{
    public int unused;
}

public static unsafe partial class Win32
{
    private static int s_focus;
    private static int s_capture;
    private static readonly Dictionary<int, short> s_keyStates = new Dictionary<int, short>();

    /// <summary>Posted messages, oldest first.</summary>
    public static readonly List<tagMSG> Queue = new List<tagMSG>();

    /// <summary>Every message box shown (text, caption, type), and the answers the host set: queued, else MessageBoxAnswer.</summary>
    public static readonly List<(string Text, string Caption, uint Type)> MessageBoxes = new List<(string, string, uint)>();
    public static readonly Queue<int> MessageBoxAnswers = new Queue<int>();
    public static int MessageBoxAnswer = IDOK;

    public static int Focus
    {
        get { return s_focus; }
    }

    public static int Capture
    {
        get { return s_capture; }
    }

    /// <summary>Sets what GetKeyState reports for a virtual key: 0x8000 down, 1 toggled, 0 up.</summary>
    public static void SetKeyState(int vk, int state)
    {
        s_keyStates[vk] = (short)state;
    }

    public static short GetKeyState(int vk)
    {
        return s_keyStates.GetValueOrDefault(vk);
    }

    public static int MessageBox(int hWnd, string text, string caption, uint type)
    {
        MessageBoxes.Add((text ?? "", caption ?? "", type));
        return MessageBoxAnswers.Count > 0 ? MessageBoxAnswers.Dequeue() : MessageBoxAnswer;
    }

    public static int SetFocus(int hWnd)
    {
        int previous = s_focus;
        s_focus = hWnd;
        return previous;
    }

    public static int SetCapture(int hWnd)
    {
        int previous = s_capture;
        s_capture = hWnd;
        return previous;
    }

    /// <summary>Shows or hides; SW_SHOWMAXIMIZED also sets WS_MAXIMIZE. Answers whether it was visible.</summary>
    public static int ShowWindow(int hWnd, int nCmdShow)
    {
        Win32Window w = Get(hWnd);
        if (w == null)
        {
            return 0;
        }
        int wasVisible = w.Visible ? 1 : 0;
        w.Visible = nCmdShow != SW_HIDE;
        w.Style = w.Visible ? w.Style | WS_VISIBLE : w.Style & ~(uint)WS_VISIBLE;
        w.Style = nCmdShow == SW_SHOWMAXIMIZED ? w.Style | WS_MAXIMIZE : nCmdShow == SW_SHOWNORMAL || nCmdShow == SW_RESTORE ? w.Style & ~(uint)WS_MAXIMIZE : w.Style;
        return wasVisible;
    }

    /// <summary>Ends a dialog: it is hidden and takes no more input.</summary>
    public static int EndDialog(int hWnd, int nResult)
    {
        ShowWindow(hWnd, SW_HIDE);
        Get(hWnd).Ended = true;
        return 1;
    }

    public static int EnableWindow(int hWnd, int bEnable)
    {
        Win32Window w = Get(hWnd);
        if (w == null)
        {
            return 0;
        }
        int wasDisabled = w.Enabled ? 0 : 1;
        w.Enabled = bEnable != 0;
        w.Style = w.Enabled ? w.Style & ~(uint)WS_DISABLED : w.Style | WS_DISABLED;
        return wasDisabled;
    }

    /// <summary>Destroys the window and its children.</summary>
    public static int DestroyWindow(int hWnd)
    {
        if (Get(hWnd) == null)
        {
            return 0;
        }
        foreach (Win32Window child in Children(hWnd))
        {
            DestroyWindow(child.hWnd);
        }
        Destroy(hWnd);
        s_focus = s_focus == hWnd ? 0 : s_focus;
        s_capture = s_capture == hWnd ? 0 : s_capture;
        return 1;
    }

    /// <summary>The screen position of a window: each Rect is in its parent's client coordinates.</summary>
    public static tagPOINT Origin(int hWnd)
    {
        var origin = new tagPOINT();
        for (Win32Window w = Get(hWnd); w != null; w = Get(w.Parent))
        {
            origin.x += w.Rect.left;
            origin.y += w.Rect.top;
        }
        return origin;
    }

    public static int MapWindowPoints(int hWndFrom, int hWndTo, tagPOINT* lpPoints, uint cPoints)
    {
        int dx = Origin(hWndFrom).x - Origin(hWndTo).x;
        int dy = Origin(hWndFrom).y - Origin(hWndTo).y;
        for (uint i = 0; i < cPoints; i++)
        {
            lpPoints[i].x += dx;
            lpPoints[i].y += dy;
        }
        return (dx & 0xFFFF) | (dy << 16);
    }

    /// <summary>The next (previous) enabled visible tab-stop child after hCtl, wrapping; with no hCtl the first (last).</summary>
    public static int GetNextDlgTabItem(int hDlg, int hCtl, int bPrevious)
    {
        List<Win32Window> children = Children(hDlg);
        Predicate<Win32Window> isStop = w => (w.Style & WS_TABSTOP) != 0 && w.Visible && w.Enabled;
        List<Win32Window> stops = children.FindAll(isStop);
        int start = children.FindIndex(w => w.hWnd == hCtl);
        if (stops.Count == 0 || start < 0)
        {
            return stops.Count == 0 ? 0 : stops[bPrevious != 0 ? stops.Count - 1 : 0].hWnd;
        }
        int n = children.Count;
        for (int k = 1; ; k++)
        {
            Win32Window w = children[((start + (bPrevious != 0 ? -k : k)) % n + n) % n];
            if (isStop(w))
            {
                return w.hWnd;
            }
        }
    }
}

internal unsafe partial class Module1
{
    private static readonly string[] s_modules = { "kernel32", "user32", "gdi32", "comctl32" };

    internal static int SendMessage(int hWnd, uint Msg, uint wParam, int lParam)
    {
        return Win32.Send(hWnd, Msg, wParam, lParam);
    }

    internal static int SendMessage(int hWnd, uint Msg, uint wParam, void* lParam)
    {
        return Win32.Send(hWnd, Msg, wParam, lParam);
    }

    internal static int SendMessageW(HWND__* hWnd, uint Msg, uint wParam, int lParam)
    {
        return Win32.Send((int)hWnd, Msg, wParam, lParam);
    }

    internal static int PostMessageW(int hWnd, uint Msg, uint wParam, int lParam)
    {
        Win32.Queue.Add(new tagMSG { hwnd = hWnd, message = Msg, wParam = wParam, lParam = lParam });
        return 1;
    }

    /// <summary>
    /// Takes the oldest posted message for the window and range. An empty queue answers as WM_QUIT
    /// (0): nothing else could post while the caller waited.
    /// </summary>
    internal static int GetMessageW(tagMSG* lpMsg, HWND__* hWnd, uint wMsgFilterMin, uint wMsgFilterMax)
    {
        int index = Win32.Queue.FindIndex(m => (hWnd == null || m.hwnd == (int)hWnd) && (wMsgFilterMax == 0 || m.message >= wMsgFilterMin && m.message <= wMsgFilterMax));
        *lpMsg = index < 0 ? new tagMSG { message = WM_QUIT } : Win32.Queue[index];
        if (index >= 0)
        {
            Win32.Queue.RemoveAt(index);
        }
        return lpMsg->message == WM_QUIT ? 0 : 1;
    }

    internal static int DispatchMessageW(tagMSG* lpMsg)
    {
        return Win32.Send(lpMsg->hwnd, lpMsg->message, lpMsg->wParam, lpMsg->lParam);
    }

    internal static int ShowWindow(int hWnd, int nCmdShow)
    {
        return Win32.ShowWindow(hWnd, nCmdShow);
    }

    internal static int EnableWindow(int hWnd, int bEnable)
    {
        return Win32.EnableWindow(hWnd, bEnable);
    }

    internal static int DestroyWindow(int hWnd)
    {
        return Win32.DestroyWindow(hWnd);
    }

    /// <summary>The window gets WM_PAINT at once (its OnPaint, if any, runs).</summary>
    internal static int InvalidateRect(int hWnd, tagRECT* lpRect, int bErase)
    {
        CWnd.SendTo(hWnd, "OnPaint");
        return Win32.Get(hWnd) == null ? 0 : 1;
    }

    internal static int GetDlgItem(int hDlg, int nIDDlgItem)
    {
        return Win32.FindChild(hDlg, nIDDlgItem);
    }

    internal static int SetDlgItemTextW(int hDlg, int nIDDlgItem, string lpString)
    {
        Win32Window w = Win32.Get(Win32.FindChild(hDlg, nIDDlgItem));
        if (w != null)
        {
            w.Text = lpString ?? "";
        }
        return w == null ? 0 : 1;
    }

    internal static int SetFocus(int hWnd)
    {
        return Win32.SetFocus(hWnd);
    }

    internal static int GetFocus()
    {
        return Win32.Focus;
    }

    internal static int GetParent(int hWnd)
    {
        Win32Window w = Win32.Get(hWnd);
        return w == null ? 0 : w.Parent;
    }

    internal static int GetNextDlgTabItem(int hDlg, HWND__* hCtl, int bPrevious)
    {
        return Win32.GetNextDlgTabItem(hDlg, (int)hCtl, bPrevious);
    }

    /// <summary>The window's rectangle in screen coordinates.</summary>
    internal static int GetWindowRect(int hWnd, tagRECT* lpRect)
    {
        Win32Window w = Win32.Get(hWnd);
        if (w == null)
        {
            return 0;
        }
        tagPOINT o = Win32.Origin(hWnd);
        *lpRect = new tagRECT { left = o.x, top = o.y, right = o.x + w.Rect.right - w.Rect.left, bottom = o.y + w.Rect.bottom - w.Rect.top };
        return 1;
    }

    internal static int ScreenToClient(int hWnd, tagPOINT* lpPoint)
    {
        Win32.MapWindowPoints(0, hWnd, lpPoint, 1);
        return 1;
    }

    internal static int ScreenToClient(int hWnd, ref tagPOINT lpPoint)
    {
        fixed (tagPOINT* p = &lpPoint)
        {
            return ScreenToClient(hWnd, p);
        }
    }

    internal static int ClientToScreen(int hWnd, ref tagPOINT lpPoint)
    {
        fixed (tagPOINT* p = &lpPoint)
        {
            Win32.MapWindowPoints(hWnd, 0, p, 1);
        }
        return 1;
    }

    internal static int MapWindowPoints(int hWndFrom, int hWndTo, tagPOINT[] lpPoints, uint cPoints)
    {
        fixed (tagPOINT* p = lpPoints)
        {
            return Win32.MapWindowPoints(hWndFrom, hWndTo, p, cPoints);
        }
    }

    internal static int SetCapture(int hWnd)
    {
        return Win32.SetCapture(hWnd);
    }

    internal static int ReleaseCapture()
    {
        Win32.SetCapture(0);
        return 1;
    }

    internal static short GetKeyState(int nVirtKey)
    {
        return Win32.GetKeyState(nVirtKey);
    }

    internal static int MessageBoxW(HWND__* hWnd, char* lpText, char* lpCaption, uint uType)
    {
        return Win32.MessageBox((int)hWnd, lpText == null ? "" : new string(lpText), lpCaption == null ? "" : new string(lpCaption), uType);
    }

    /// <summary>The four system modules are loaded; another name finds nothing. No name: the program's module.</summary>
    internal static int GetModuleHandleW(char* lpModuleName)
    {
        string name = lpModuleName == null ? null : new string(lpModuleName).ToLowerInvariant().Replace(".dll", "");
        int index = name == null ? -1 : Array.IndexOf(s_modules, name);
        return name == null ? 0x400000 : index < 0 ? 0 : 0x70000000 + index * 0x100000;
    }

    internal static int LoadLibraryW(char* lpLibFileName)
    {
        return lpLibFileName == null ? 0 : GetModuleHandleW(lpLibFileName);
    }

    // Resources find nothing. The module handle comes from AfxFindResourceHandle, which Module1
    // calls outside an unsafe context: a value (int or nint), not a pointer.
    internal static int LoadCursorW(nint hInstance, ushort lpCursorName)
    {
        return 0;
    }

    internal static HICON__* LoadIconW(nint hInstance, ushort lpIconName)
    {
        return null;
    }

    internal static int LoadBitmapW(nint hInstance, ushort lpBitmapName)
    {
        return 0;
    }
}
