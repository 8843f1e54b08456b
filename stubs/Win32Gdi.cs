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

/// <summary>A GDI object of the stand-in: a DC (its selected objects and colours), a bitmap, a font or an image list.</summary>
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

    /// <summary>An image list's images: the bitmap or icon handle each came from.</summary>
    public readonly List<int> Images = new List<int>();
}

public static unsafe partial class Win32
{
    private static readonly Dictionary<int, Win32GdiObject> s_gdi = new Dictionary<int, Win32GdiObject>();
    private static int s_nextGdiHandle = 0x10000;

    public static Win32GdiObject NewGdi(string kind, int width, int height)
    {
        int handle = s_nextGdiHandle += 4;
        s_gdi[handle] = new Win32GdiObject { Handle = handle, Kind = kind, Width = width, Height = height };
        return s_gdi[handle];
    }

    /// <summary>The GDI object of a handle, or null.</summary>
    public static Win32GdiObject GetGdi(int handle)
    {
        Win32GdiObject obj;
        s_gdi.TryGetValue(handle, out obj);
        return obj;
    }

    public static bool DeleteGdi(int handle)
    {
        return s_gdi.Remove(handle);
    }
}

internal unsafe partial class Module1
{
    private static Win32GdiObject Dc(int hdc)
    {
        Win32GdiObject dc = Win32.GetGdi(hdc);
        return dc != null && dc.Kind == "DC" ? dc : null;
    }

    /// <summary>A window's DC has the window's client size.</summary>
    internal static int GetDC(int hWnd)
    {
        Win32Window w = Win32.Get(hWnd);
        return w == null && hWnd != 0 ? 0 : Win32.NewGdi("DC", w == null ? 0 : w.Rect.right - w.Rect.left, w == null ? 0 : w.Rect.bottom - w.Rect.top).Handle;
    }

    internal static int ReleaseDC(int hWnd, int hDC)
    {
        return Dc(hDC) != null && Win32.DeleteGdi(hDC) ? 1 : 0;
    }

    internal static int CreateCompatibleDC(HDC__* hdc)
    {
        return Win32.NewGdi("DC", 0, 0).Handle;
    }

    internal static int CreateDCW(string pwszDriver, string pwszDevice, string pszPort, nint pdm)
    {
        return Win32.NewGdi("DC", 0, 0).Handle;
    }

    internal static int DeleteDC(int hdc)
    {
        return Dc(hdc) != null && Win32.DeleteGdi(hdc) ? 1 : 0;
    }

    internal static int CreateCompatibleBitmap(int hdc, int cx, int cy)
    {
        return Win32.NewGdi("Bitmap", cx, cy).Handle;
    }

    internal static int CreateFontIndirectW(tagLOGFONTW* lplf)
    {
        if (lplf == null)
        {
            return 0;
        }
        Win32GdiObject font = Win32.NewGdi("Font", 0, 0);
        font.LogFont = *lplf;
        return font.Handle;
    }

    /// <summary>Selects the object into the DC and returns the object of its kind selected before.</summary>
    internal static int SelectObject(int hdc, int h)
    {
        Win32GdiObject dc = Dc(hdc);
        Win32GdiObject obj = Win32.GetGdi(h);
        if (dc == null || obj == null || obj.Kind == "DC")
        {
            return 0;
        }
        int previous;
        dc.Selected.TryGetValue(obj.Kind, out previous);
        dc.Selected[obj.Kind] = h;
        return previous;
    }

    internal static int SelectObject(int hdc, void* h)
    {
        return SelectObject(hdc, (int)(nint)h);
    }

    internal static int DeleteObject(int ho)
    {
        Win32GdiObject obj = Win32.GetGdi(ho);
        return obj != null && obj.Kind != "DC" && Win32.DeleteGdi(ho) ? 1 : 0;
    }

    internal static int DeleteObject(void* ho)
    {
        return DeleteObject((int)(nint)ho);
    }

    /// <summary>Fills a BITMAP for a bitmap, the LOGFONT for a font; answers the bytes written.</summary>
    internal static int GetObjectW(void* h, int c, void* pv)
    {
        Win32GdiObject obj = Win32.GetGdi((int)(nint)h);
        if (obj == null || obj.Kind != "Bitmap" && obj.Kind != "Font")
        {
            return 0;
        }
        var bitmap = new tagBITMAP { bmWidth = obj.Width, bmHeight = obj.Height, bmWidthBytes = obj.Width * 4, bmPlanes = 1, bmBitsPixel = 32 };
        tagLOGFONTW font = obj.LogFont;
        void* source = obj.Kind == "Bitmap" ? &bitmap : &font;
        int size = obj.Kind == "Bitmap" ? sizeof(tagBITMAP) : sizeof(tagLOGFONTW);
        if (pv == null)
        {
            return size;
        }
        size = Math.Min(size, c);
        Buffer.MemoryCopy(source, pv, size, size);
        return size;
    }

    /// <summary>With no bits buffer, fills the header with the bitmap's size (32 bits a pixel, as a compatible bitmap has).</summary>
    internal static int GetDIBits(HDC__* hdc, HBITMAP__* hbm, uint start, uint cLines, int lpvBits, tagBITMAPINFO* lpbmi, uint usage)
    {
        Win32GdiObject bitmap = Win32.GetGdi((int)hbm);
        if (bitmap == null || bitmap.Kind != "Bitmap" || lpbmi == null)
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

    /// <summary>The metrics of the selected font's LOGFONT (height, width, weight, italic, character set).</summary>
    internal static int GetTextMetricsW(HDC__* hdc, tagTEXTMETRICW* lptm)
    {
        Win32GdiObject dc = Dc((int)hdc);
        if (dc == null || lptm == null)
        {
            return 0;
        }
        int handle;
        dc.Selected.TryGetValue("Font", out handle);
        Win32GdiObject font = Win32.GetGdi(handle);
        tagLOGFONTW lf = font == null ? default(tagLOGFONTW) : font.LogFont;
        *lptm = new tagTEXTMETRICW
        {
            tmHeight = Math.Abs(lf.lfHeight), tmAscent = Math.Abs(lf.lfHeight), tmAveCharWidth = lf.lfWidth,
            tmMaxCharWidth = lf.lfWidth, tmWeight = lf.lfWeight, tmItalic = lf.lfItalic, tmCharSet = lf.lfCharSet,
        };
        return 1;
    }

    internal static uint GetTextColor(int hdc)
    {
        Win32GdiObject dc = Dc(hdc);
        return dc == null ? 0xFFFFFFFF : dc.TextColor;
    }

    internal static uint GetBkColor(int hdc)
    {
        Win32GdiObject dc = Dc(hdc);
        return dc == null ? 0xFFFFFFFF : dc.BkColor;
    }

    internal static uint SetTextColor(int hdc, uint color)
    {
        Win32GdiObject dc = Dc(hdc);
        if (dc == null)
        {
            return 0xFFFFFFFF;
        }
        uint previous = dc.TextColor;
        dc.TextColor = color;
        return previous;
    }

    internal static uint SetBkColor(int hdc, uint color)
    {
        Win32GdiObject dc = Dc(hdc);
        if (dc == null)
        {
            return 0xFFFFFFFF;
        }
        uint previous = dc.BkColor;
        dc.BkColor = color;
        return previous;
    }

    internal static int BitBlt(int hdc, int x, int y, int cx, int cy, HDC__* hdcSrc, int x1, int y1, uint rop)
    {
        return Dc(hdc) == null ? 0 : 1;
    }

    internal static int StretchBlt(int hdcDest, int xDest, int yDest, int wDest, int hDest, HDC__* hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, uint rop)
    {
        return Dc(hdcDest) == null ? 0 : 1;
    }

    internal static int Rectangle(int hdc, int left, int top, int right, int bottom)
    {
        return Dc(hdc) == null ? 0 : 1;
    }

    internal static int Ellipse(int hdc, int left, int top, int right, int bottom)
    {
        return Dc(hdc) == null ? 0 : 1;
    }

    internal static int DrawFocusRect(int hDC, tagRECT* lprc)
    {
        return Dc(hDC) == null ? 0 : 1;
    }

    internal static int DrawEdge(int hdc, ref tagRECT qrc, uint edge, uint grfFlags)
    {
        return Dc(hdc) == null ? 0 : 1;
    }

    internal static int ImageList_Create(int cx, int cy, uint flags, int cInitial, int cGrow)
    {
        return Win32.NewGdi("ImageList", cx, cy).Handle;
    }

    internal static int ImageList_Destroy(int himl)
    {
        Win32GdiObject list = Win32.GetGdi(himl);
        return list != null && list.Kind == "ImageList" && Win32.DeleteGdi(himl) ? 1 : 0;
    }

    internal static int ImageList_GetImageCount(int himl)
    {
        Win32GdiObject list = Win32.GetGdi(himl);
        return list == null || list.Kind != "ImageList" ? 0 : list.Images.Count;
    }

    /// <summary>Adds the bitmap's images (its width over the list's image width); answers the first new index.</summary>
    internal static int AfxImageList_Add(int himl, HBITMAP__* hbmImage, HBITMAP__* hbmMask)
    {
        Win32GdiObject list = Win32.GetGdi(himl);
        Win32GdiObject bitmap = Win32.GetGdi((int)hbmImage);
        if (list == null || list.Kind != "ImageList" || bitmap == null || bitmap.Kind != "Bitmap")
        {
            return -1;
        }
        int first = list.Images.Count;
        int count = list.Width <= 0 ? 1 : Math.Max(1, bitmap.Width / list.Width);
        for (int i = 0; i < count; i++)
        {
            list.Images.Add(bitmap.Handle);
        }
        return first;
    }

    /// <summary>Replaces image i with the icon, or appends it when i is -1; answers its index.</summary>
    internal static int AfxImageList_ReplaceIcon(int himl, int i, HICON__* hicon)
    {
        Win32GdiObject list = Win32.GetGdi(himl);
        if (list == null || list.Kind != "ImageList" || i < -1 || i >= list.Images.Count)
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
