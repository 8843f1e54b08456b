using System.Runtime.InteropServices;

/// <summary>
/// The graph's zoom stack (inline at graph +588): a CPtrList image of zoomstate entries, with the
/// depth limit that Push reads at +28.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 32)]
public unsafe struct CZoomStack
{
}

/// <summary>
/// One zoom stack entry as Push writes it: the second corner at +0 and +8, the first corner at +16
/// and +24.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 32)]
public unsafe struct zoomstate
{
}
