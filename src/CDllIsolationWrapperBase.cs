using System.Runtime.InteropServices;

/// <summary>
/// The DLL wrapper's native image as Module1's GetModuleHandle reads it: the module handle at +4, the
/// loaded-here flag at +8 and the module name (a CString slot) at +12.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 16)]
public unsafe struct CDllIsolationWrapperBase
{
}
