using System.Runtime.InteropServices;

/// <summary>
/// Sum, count, minimum and maximum: a double sum at 0, an int count at 8, doubles at 16 and
/// 24 (UpdateSCMM, InitSCMM).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 32)]
public unsafe struct SCMM_DEF
{
}
