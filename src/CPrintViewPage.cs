using System.Runtime.InteropServices;

/// <summary>
/// The property page's native image as Module1 reads it: the MFC page, then its own members from +148.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 176)]
public unsafe struct CPrintViewPage
{
    [FieldOffset(148)]
    public int m_nPrintVDeviceOnly;

    [FieldOffset(152)]
    public int m_nPrintVProjectFolderOnly;

    [FieldOffset(156)]
    public int m_nPrintVTransparOnly;

    [FieldOffset(160)]
    public int m_nPrintVOutputFormat;

    [FieldOffset(164)]
    public int m_nPrintVGridOptions;

    [FieldOffset(168)]
    public int m_nPrintVIncludeGraph;

    [FieldOffset(172)]
    public int m_nPrintVPlotOptions;
}
