// Stand-in for gdi32 and comctl32's image lists: handles for device contexts, bitmaps (with their
// size), fonts (with their LOGFONT), brushes and image lists; drawing succeeds and draws nothing.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public struct HDC__
{
    public int unused;
}

public struct HBITMAP__
{
    public int unused;
}

/// <summary>A brush handle as the class files hold it: a value.</summary>
public struct HBRUSH
{
    public int unused;
}

[StructLayout(LayoutKind.Sequential)]
public struct tagBITMAPINFOHEADER
{
    public uint biSize;
    public int biWidth;
    public int biHeight;
    public ushort biPlanes;
    public ushort biBitCount;
    public uint biCompression;
    public uint biSizeImage;
    public int biXPelsPerMeter;
    public int biYPelsPerMeter;
    public uint biClrUsed;
    public uint biClrImportant;
}

[StructLayout(LayoutKind.Sequential)]
public struct tagBITMAPINFO
{
    public tagBITMAPINFOHEADER bmiHeader;
    public uint bmiColors;
}

/// <summary>BITMAP, as GetObject fills it for a bitmap.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct tagBITMAP
{
    public int bmType;
    public int bmWidth;
    public int bmHeight;
    public int bmWidthBytes;
    public ushort bmPlanes;
    public ushort bmBitsPixel;
    public int bmBits;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct tagTEXTMETRICW
{
    public int tmHeight;
    public int tmAscent;
    public int tmDescent;
    public int tmInternalLeading;
    public int tmExternalLeading;
    public int tmAveCharWidth;
    public int tmMaxCharWidth;
    public int tmWeight;
    public int tmOverhang;
    public int tmDigitizedAspectX;
    public int tmDigitizedAspectY;
    public char tmFirstChar;
    public char tmLastChar;
    public char tmDefaultChar;
    public char tmBreakChar;
    public byte tmItalic;
    public byte tmUnderlined;
    public byte tmStruckOut;
    public byte tmPitchAndFamily;
    public byte tmCharSet;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public unsafe struct tagLOGFONTW
{
    public int lfHeight;
    public int lfWidth;
    public int lfEscapement;
    public int lfOrientation;
    public int lfWeight;
    public byte lfItalic;
    public byte lfUnderline;
    public byte lfStrikeOut;
    public byte lfCharSet;
    public byte lfOutPrecision;
    public byte lfClipPrecision;
    public byte lfQuality;
    public byte lfPitchAndFamily;
    public fixed char lfFaceName[32];
}

/// <summary>A GDI object: a DC (its selected objects and colours), a bitmap, a font or an image list (its images).</summary>
public sealed class Win32GdiObject
{
    public int Handle;
    public string Kind = "";
    public int Width;
    public int Height;
    public tagLOGFONTW LogFont;
    public uint TextColor;
    public uint BkColor = 0xFFFFFF;
    public readonly Dictionary<string, int> Selected = new Dictionary<string, int>();
    public readonly List<int> Images = new List<int>();
}

public static partial class Win32
{
    private static readonly Dictionary<int, Win32GdiObject> s_gdi = new Dictionary<int, Win32GdiObject>();
    private static int s_nextGdiHandle = 0x10000;

    public static int NewGdi(string kind, int width, int height)
    {
        int handle = s_nextGdiHandle += 4;
        s_gdi[handle] = new Win32GdiObject { Handle = handle, Kind = kind, Width = width, Height = height };
        return handle;
    }

    /// <summary>The GDI object of a handle if it is of the kind (any kind for null), or null.</summary>
    public static Win32GdiObject GetGdi(int handle, string kind = null)
    {
        Win32GdiObject obj = s_gdi.GetValueOrDefault(handle);
        return obj != null && (kind == null || obj.Kind == kind) ? obj : null;
    }

    public static int DeleteGdi(int handle, string kind)
    {
        return GetGdi(handle, kind) != null && s_gdi.Remove(handle) ? 1 : 0;
    }
}

internal unsafe partial class Module1
{
    /// <summary>A window's DC has the window's size.</summary>
    internal static int GetDC(int hWnd)
    {
        Win32Window w = Win32.Get(hWnd) ?? new Win32Window();
        return Win32.NewGdi("DC", w.Rect.right - w.Rect.left, w.Rect.bottom - w.Rect.top);
    }

    internal static int ReleaseDC(int hWnd, int hDC)
    {
        return Win32.DeleteGdi(hDC, "DC");
    }

    internal static int CreateCompatibleDC(HDC__* hdc)
    {
        return Win32.NewGdi("DC", 0, 0);
    }

    internal static int CreateDCW(string pwszDriver, string pwszDevice, string pszPort, nint pdm)
    {
        return Win32.NewGdi("DC", 0, 0);
    }

    internal static int CreateCompatibleBitmap(int hdc, int cx, int cy)
    {
        return Win32.NewGdi("Bitmap", cx, cy);
    }

    internal static int CreateFontIndirectW(tagLOGFONTW* lplf)
    {
        int font = Win32.NewGdi("Font", 0, 0);
        Win32.GetGdi(font).LogFont = *lplf;
        return font;
    }

    /// <summary>Selects the object into the DC; answers the object of its kind selected before.</summary>
    internal static int SelectObject(int hdc, void* h)
    {
        Win32GdiObject dc = Win32.GetGdi(hdc, "DC");
        Win32GdiObject obj = Win32.GetGdi((int)(nint)h);
        if (dc == null || obj == null || obj.Kind == "DC")
        {
            return 0;
        }
        int previous = dc.Selected.GetValueOrDefault(obj.Kind);
        dc.Selected[obj.Kind] = obj.Handle;
        return previous;
    }

    internal static int DeleteObject(int ho)
    {
        Win32GdiObject obj = Win32.GetGdi(ho);
        return obj == null || obj.Kind == "DC" ? 0 : Win32.DeleteGdi(ho, obj.Kind);
    }

    /// <summary>Fills a BITMAP for a bitmap, the LOGFONT for a font; answers the bytes written.</summary>
    internal static int GetObjectW(void* h, int c, void* pv)
    {
        Win32GdiObject obj = Win32.GetGdi((int)(nint)h);
        var bitmap = new tagBITMAP { bmWidth = obj?.Width ?? 0, bmHeight = obj?.Height ?? 0, bmWidthBytes = (obj?.Width ?? 0) * 4, bmPlanes = 1, bmBitsPixel = 32 };
        tagLOGFONTW font = obj?.LogFont ?? default(tagLOGFONTW);
        int size = obj?.Kind == "Bitmap" ? sizeof(tagBITMAP) : obj?.Kind == "Font" ? sizeof(tagLOGFONTW) : 0;
        if (pv != null && size > 0)
        {
            size = Math.Min(size, c);
            Buffer.MemoryCopy(obj.Kind == "Bitmap" ? &bitmap : &font, pv, size, size);
        }
        return size;
    }

    /// <summary>With no bits buffer, fills the header with the bitmap's size, 32 bits a pixel as a compatible bitmap has.</summary>
    internal static int GetDIBits(HDC__* hdc, HBITMAP__* hbm, uint start, uint cLines, int lpvBits, tagBITMAPINFO* lpbmi, uint usage)
    {
        Win32GdiObject bitmap = Win32.GetGdi((int)hbm, "Bitmap");
        if (bitmap == null)
        {
            return 0;
        }
        lpbmi->bmiHeader.biWidth = bitmap.Width;
        lpbmi->bmiHeader.biHeight = bitmap.Height;
        lpbmi->bmiHeader.biPlanes = 1;
        lpbmi->bmiHeader.biBitCount = 32;
        lpbmi->bmiHeader.biSizeImage = (uint)(bitmap.Width * bitmap.Height * 4);
        return lpvBits == 0 ? 1 : (int)cLines;
    }

    /// <summary>The metrics that the selected font's LOGFONT gives (height, width, weight, italic, character set).</summary>
    internal static int GetTextMetricsW(HDC__* hdc, tagTEXTMETRICW* lptm)
    {
        Win32GdiObject dc = Win32.GetGdi((int)hdc, "DC");
        if (dc == null)
        {
            return 0;
        }
        tagLOGFONTW lf = Win32.GetGdi(dc.Selected.GetValueOrDefault("Font"), "Font")?.LogFont ?? default(tagLOGFONTW);
        *lptm = new tagTEXTMETRICW
        {
            tmHeight = Math.Abs(lf.lfHeight), tmAscent = Math.Abs(lf.lfHeight), tmAveCharWidth = lf.lfWidth,
            tmMaxCharWidth = lf.lfWidth, tmWeight = lf.lfWeight, tmItalic = lf.lfItalic, tmCharSet = lf.lfCharSet,
        };
        return 1;
    }

    internal static uint GetTextColor(int hdc)
    {
        return Win32.GetGdi(hdc, "DC")?.TextColor ?? 0xFFFFFFFF;
    }

    internal static uint GetBkColor(int hdc)
    {
        return Win32.GetGdi(hdc, "DC")?.BkColor ?? 0xFFFFFFFF;
    }

    // Drawing succeeds on a DC and draws nothing.
    internal static int BitBlt(int hdc, int x, int y, int cx, int cy, HDC__* hdcSrc, int x1, int y1, uint rop)
    {
        return Win32.GetGdi(hdc, "DC") == null ? 0 : 1;
    }

    internal static int StretchBlt(int hdcDest, int xDest, int yDest, int wDest, int hDest, HDC__* hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, uint rop)
    {
        return Win32.GetGdi(hdcDest, "DC") == null ? 0 : 1;
    }

    internal static int Rectangle(int hdc, int left, int top, int right, int bottom)
    {
        return Win32.GetGdi(hdc, "DC") == null ? 0 : 1;
    }

    internal static int Ellipse(int hdc, int left, int top, int right, int bottom)
    {
        return Win32.GetGdi(hdc, "DC") == null ? 0 : 1;
    }

    internal static int DrawFocusRect(int hDC, tagRECT* lprc)
    {
        return Win32.GetGdi(hDC, "DC") == null ? 0 : 1;
    }

    internal static int DrawEdge(int hdc, ref tagRECT qrc, uint edge, uint grfFlags)
    {
        return Win32.GetGdi(hdc, "DC") == null ? 0 : 1;
    }

    /// <summary>Adds the bitmap's images (its width over the image width); answers the first new index.</summary>
    internal static int AfxImageList_Add(int himl, HBITMAP__* hbmImage, HBITMAP__* hbmMask)
    {
        Win32GdiObject list = Win32.GetGdi(himl, "ImageList");
        Win32GdiObject bitmap = Win32.GetGdi((int)hbmImage, "Bitmap");
        if (list == null || bitmap == null)
        {
            return -1;
        }
        int first = list.Images.Count;
        for (int i = 0; i < Math.Max(1, bitmap.Width / Math.Max(1, list.Width)); i++)
        {
            list.Images.Add(bitmap.Handle);
        }
        return first;
    }

    /// <summary>Replaces image i with the icon, or appends it when i is -1; answers its index.</summary>
    internal static int AfxImageList_ReplaceIcon(int himl, int i, HICON__* hicon)
    {
        Win32GdiObject list = Win32.GetGdi(himl, "ImageList");
        if (list == null || i < -1 || i >= list.Images.Count)
        {
            return -1;
        }
        if (i == -1)
        {
            list.Images.Add((int)hicon);
            return list.Images.Count - 1;
        }
        list.Images[i] = (int)hicon;
        return i;
    }
}
