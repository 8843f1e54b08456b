// Stand-in for MFC's global helpers (AfxThrowInvalidArgException, AfxRegisterWndClass,
// AfxMessageBox, AfxFindResourceHandle, AfxGetStringManager), CDumpContext and ATL's string manager.
using System.Collections.Generic;

public class CDumpContext
{
}

/// <summary>ATL's string manager: the stand-in CString keeps its text in the arena, so it has no state.</summary>
public class IAtlStringMgr
{
}

internal unsafe partial class Module1
{
    private static readonly IAtlStringMgr s_stringManager = new IAtlStringMgr();

    /// <summary>The string ids AfxMessageBox was called with, in order (the string table is not present).</summary>
    internal static readonly List<uint> AfxMessageBoxPromptIds = new List<uint>();

    internal static void AfxThrowInvalidArgException()
    {
        throw new CInvalidArgException();
    }

    /// <summary>MFC's name for a window class with these attributes; the window table needs no registration.</summary>
    internal static string AfxRegisterWndClass(uint nClassStyle, int hCursor = 0, int hbrBackground = 0, int hIcon = 0)
    {
        return string.Format("Afx:{0:X8}:{1:x}:{2:X8}:{3:X8}:{4:X8}", 0, nClassStyle, hCursor, hbrBackground, hIcon);
    }

    internal static int AfxMessageBox(string lpszText, uint nType = 0, uint nIDHelp = 0)
    {
        return Win32.MessageBox(0, lpszText, null, nType);
    }

    /// <summary>The prompt's string is not found (no string table), so the box shows an empty text; the id is recorded.</summary>
    internal static int AfxMessageBox(uint nIDPrompt, uint nType = 0, uint nIDHelp = uint.MaxValue)
    {
        AfxMessageBoxPromptIds.Add(nIDPrompt);
        return AfxMessageBox("", nType, nIDHelp == uint.MaxValue ? nIDPrompt : nIDHelp);
    }

    /// <summary>No module holds the program's resources: no handle.</summary>
    internal static nint AfxFindResourceHandle(ushort lpszName, int lpszType)
    {
        return 0;
    }

    internal static IAtlStringMgr AfxGetStringManager()
    {
        return s_stringManager;
    }

    internal static int GetSafeHwnd(CWnd wnd)
    {
        return wnd == null ? 0 : wnd.m_hWnd;
    }
}
