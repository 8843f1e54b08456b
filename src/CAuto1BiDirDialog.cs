using System.Runtime.InteropServices;

/// <summary>
/// The bidirectional auto property sheet (GetAuto1BiDirDialogRuntimeClass: the runtime class of a property sheet). No routine
/// reads its members; the image covers the window part, the HWND at 32.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 148)]
public unsafe struct CAuto1BiDirDialog
{
}
