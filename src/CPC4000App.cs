using System.Runtime.InteropServices;

/// <summary>
/// The application's image: the feature mask at 1152 (gmo) and the registration mark at 1156 (gms).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 1160)]
public unsafe struct CPC4000App
{
}
