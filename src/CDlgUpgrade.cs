using System.Runtime.InteropServices;

/// <summary>
/// The upgrade dialog: the edited texts at 148…156, their stored copies at 160 and 164, and the
/// result at 168 that gjk marks -1 and gmh returns.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 172)]
public unsafe struct CDlgUpgrade
{
}
