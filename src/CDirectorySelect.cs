using System.Runtime.InteropServices;

/// <summary>
/// The folder browser: the preselected path (CString slot) at 552 and the browse window's handle at
/// 560 (SetInitialSelection, BrowseCallbackProc).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 564)]
public unsafe struct CDirectorySelect
{
}
