internal unsafe partial class Module1
{
    /// <summary>The window class that CTraceGraphBase.PreCreateWindow registers.</summary>
    internal static string graphWndClassName;

    /// <summary>Set by CTraceGraphBase.OnSize when a graph window was resized.</summary>
    internal static int graphSizeFlag;

    /// <summary>Sets the left cursor (km) and redraws.</summary>
    internal static void SetLeftCursor(CTraceGraph* b, double dKm)
    {
        *(double*)((byte*)b + 648) = dKm;
        Invalidate((CWnd*)b, 1);
    }

    /// <summary>Sets the right cursor (km) and redraws.</summary>
    internal static void SetRightCursor(CTraceGraph* b, double dKm)
    {
        *(double*)((byte*)b + 656) = dKm;
        Invalidate((CWnd*)b, 1);
    }

    /// <summary>Sets the mode at +628 that the trace keeps (GetGraphOption reads it back, SetGraphOption stores it).</summary>
    internal static void SetGraphOption(CTraceGraph* b, int nMode)
    {
        *(int*)((byte*)b + 628) = nMode;
        Invalidate((CWnd*)b, 1);
    }

    /// <summary>The graph's horizontal scroll handler: the zoom codes of ZoomHorizontal.</summary>
    internal static void OnHScroll(CTraceGraph* b, uint nSBCode, uint nPos, CScrollBar* pScrollBar)
    {
        ZoomHorizontal(b, nSBCode, nPos, pScrollBar);
        Invalidate((CWnd*)b, 1);
    }

    /// <summary>The graph's vertical scroll handler: the zoom codes of ZoomVertical.</summary>
    internal static void OnVScroll(CTraceGraph* b, uint nSBCode, uint nPos, CScrollBar* pScrollBar)
    {
        ZoomVertical(b, nSBCode, nPos, pScrollBar);
        Invalidate((CWnd*)b, 1);
    }

    /// <summary>
    /// Pans the view by pixels: the origins move by the pixels' share of the extents over the
    /// client width (+188) and height (+192). An axis without a size does not move.
    /// </summary>
    internal static void PanByPixels(CTraceGraph* b, int nPixelsX, int nPixelsY)
    {
        int width = *(int*)((byte*)b + 188);
        int height = *(int*)((byte*)b + 192);
        if (width > 0)
        {
            *(double*)((byte*)b + 120) += nPixelsX * *(double*)((byte*)b + 136) / width;
        }
        if (height > 0)
        {
            *(double*)((byte*)b + 128) += nPixelsY * *(double*)((byte*)b + 144) / height;
        }
        Invalidate((CWnd*)b, 1);
    }

    private static void MoveGraphMarker(CTraceGraph* b, int nMarker, int nPixels)
    {
        ((CTraceGraph)CObject.FromImage((nint)b)).MoveMarker(nMarker, nPixels);
    }

    internal static void MoveMarker1(CTraceGraph* b, int nPixels)
    {
        MoveGraphMarker(b, 0, nPixels);
    }

    internal static void MoveMarker2(CTraceGraph* b, int nPixels)
    {
        MoveGraphMarker(b, 1, nPixels);
    }

    internal static void MoveMarker3(CTraceGraph* b, int nPixels)
    {
        MoveGraphMarker(b, 2, nPixels);
    }

    internal static void MoveMarker4(CTraceGraph* b, int nPixels)
    {
        MoveGraphMarker(b, 3, nPixels);
    }

    internal static void MoveMarker5(CTraceGraph* b, int nPixels)
    {
        MoveGraphMarker(b, 4, nPixels);
    }

    internal static void MoveMarker6(CTraceGraph* b, int nPixels)
    {
        MoveGraphMarker(b, 5, nPixels);
    }

    /// <summary>
    /// Resets the view to the full view: both extents to their maxima (code 7 of ZoomHorizontal
    /// and ZoomVertical) and both origins to 0, as IsFullView checks.
    /// </summary>
    internal static void ResetView(CTraceGraphBase* b)
    {
        ZoomHorizontal((CTraceGraph*)b, 7u, 0u, null);
        ZoomVertical((CTraceGraph*)b, 7u, 0u, null);
        *(double*)((byte*)b + 120) = 0d;
        *(double*)((byte*)b + 128) = 0d;
    }
}
