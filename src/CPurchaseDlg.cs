using System.Runtime.InteropServices;

/// <summary>
/// The purchase dialog's native image: the MFC dialog only; it has no members of its own.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 148)]
public unsafe struct CPurchaseDlg
{
}
