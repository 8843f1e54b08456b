using System.Runtime.InteropServices;

/// <summary>
/// The general progress dialog: the progress control 1201 at 148 and the two texts at 264 and 268
/// (DoDataExchange).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 272)]
public unsafe struct CDlgGenProgress
{
}
