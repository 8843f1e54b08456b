using System.Runtime.InteropServices;

/// <summary>
/// A gcroot of FileInfo: one pointer-wide slot holding the GCHandle (Assign, GetTarget), as StringRoot's.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 8)]
public unsafe struct FileInfoRoot
{
}
