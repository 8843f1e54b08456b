using System.Runtime.InteropServices;

/// <summary>
/// The reports' common native image. The pointer slots (selected traces, export file, power
/// meter document) are declared with the types that Module1 assigns, so they take 8 bytes;
/// m_ExportFile is the gcroot slot (8 bytes, wide enough for a GCHandle); m_PageIndexList is
/// the CPtrList of SReportPageStart records.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 80)]
public unsafe struct CReportBase
{
    [FieldOffset(4)]
    public int m_nPageCount;

    [FieldOffset(8)]
    public int m_nCurrentLeftMarginPct;

    [FieldOffset(12)]
    public int m_bTestOnly;

    [FieldOffset(24)]
    public CTrcElementPtrList* m_pSelectedTraces;

    [FieldOffset(32)]
    public _iobuf* m_pExportFile;

    [FieldOffset(40)]
    public FileInfoRoot m_ExportFile;

    [FieldOffset(48)]
    public CPageStartPtrList m_PageIndexList;
}
