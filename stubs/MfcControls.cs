// Stand-in for MFC's control wrappers, CDC, CRect, CGdiObject, CFont, CImageList and the comctl32
// wrapper: structs in the 32-bit layout (a control's HWND at +32, a DC's handles at +4 and +8), the
// managed members acting on the Win32 window table.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 116)]
public struct CListBox
{
}

[StructLayout(LayoutKind.Explicit, Size = 116)]
public struct CComboBox
{
    [FieldOffset(32)]
    public int m_hWnd;

    public static explicit operator CComboBox(CWnd wnd)
    {
        return new CComboBox { m_hWnd = Module1.GetSafeHwnd(wnd) };
    }

    public int GetCurSel()
    {
        return Module1.SendMessage(m_hWnd, CB_GETCURSEL, 0, 0);
    }

    public int SetCurSel(int nSelect)
    {
        return Module1.SendMessage(m_hWnd, CB_SETCURSEL, (uint)nSelect, 0);
    }
}

[StructLayout(LayoutKind.Explicit, Size = 116)]
public struct CButton
{
}

[StructLayout(LayoutKind.Explicit, Size = 116)]
public struct CEdit
{
}

[StructLayout(LayoutKind.Explicit, Size = 116)]
public struct CListCtrl
{
    [FieldOffset(32)]
    public int m_hWnd;

    public static explicit operator CListCtrl(CWnd wnd)
    {
        return new CListCtrl { m_hWnd = Module1.GetSafeHwnd(wnd) };
    }
}

[StructLayout(LayoutKind.Explicit, Size = 116)]
public struct CTabCtrl
{
}

[StructLayout(LayoutKind.Explicit, Size = 116)]
public struct CSpinButtonCtrl
{
}

[StructLayout(LayoutKind.Explicit, Size = 116)]
public struct CSliderCtrl
{
    [FieldOffset(32)]
    public int m_hWnd;
}

[StructLayout(LayoutKind.Explicit, Size = 116)]
public struct CScrollBar
{
    [FieldOffset(32)]
    public int m_hWnd;

    /// <summary>The control's range and position from the window table, the parts nMask asks for.</summary>
    public int GetScrollInfo(int nBar, ref tagSCROLLINFO lpScrollInfo, uint nMask)
    {
        lpScrollInfo.cbSize = 28;
        lpScrollInfo.fMask = nMask;
        Win32Window w = Win32.Get(m_hWnd);
        if (w == null)
        {
            return 0;
        }
        if ((nMask & SIF_RANGE) != 0)
        {
            lpScrollInfo.nMin = w.RangeMin;
            lpScrollInfo.nMax = w.RangeMax;
        }
        if ((nMask & SIF_POS) != 0)
        {
            lpScrollInfo.nPos = w.Pos;
        }
        if ((nMask & SIF_TRACKPOS) != 0)
        {
            lpScrollInfo.nTrackPos = w.Pos;
        }
        return 1;
    }
}

/// <summary>The image list handle at +4.</summary>
[StructLayout(LayoutKind.Explicit, Size = 8)]
public struct CImageList
{
}

public static class CComCtlWrapper
{
    /// <summary>The slot of a resolved comctl32 entry point (0 while unresolved).</summary>
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    public struct ImageList_Add_Type
    {
    }

    [StructLayout(LayoutKind.Explicit, Size = 4)]
    public struct ImageList_ReplaceIcon_Type
    {
    }
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct CDC
{
    [FieldOffset(4)]
    public int m_hDC;

    [FieldOffset(8)]
    public int m_hAttribDC;

    /// <summary>Both handles become hDC; 0 for no handle.</summary>
    public int Attach(int hDC)
    {
        if (hDC == 0)
        {
            return 0;
        }
        m_hDC = hDC;
        m_hAttribDC = hDC;
        return 1;
    }
}

[StructLayout(LayoutKind.Sequential)]
public struct CRect
{
    public int left;
    public int top;
    public int right;
    public int bottom;
}

/// <summary>A GDI object: the handle in the image at +4.</summary>
public class CGdiObject : CObject
{
    public int m_hObject
    {
        get { return ImageInt(4); }
        set { SetImageInt(4, value); }
    }

    public int Attach(int hObject)
    {
        if (hObject == 0)
        {
            return 0;
        }
        m_hObject = hObject;
        return 1;
    }

    /// <summary>Deletes the GDI object and lets the handle go; 0 without a handle.</summary>
    public int DeleteObject()
    {
        int hObject = m_hObject;
        m_hObject = 0;
        return hObject == 0 ? 0 : Module1.DeleteObject(hObject);
    }
}

public class CFont : CGdiObject
{
}
