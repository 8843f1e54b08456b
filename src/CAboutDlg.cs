using System.Runtime.InteropServices;

/// <summary>
/// The about box's image: a CDialog (148 bytes) and the seven version and copyright texts that DoDataExchange
/// exchanges, CString slots at 148…172.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 176)]
public unsafe struct CAboutDlg
{
}
