using System.Runtime.InteropServices;

/// <summary>
/// The exception-set holder's native image as Module1 reads it: a flag at +228, a buffer
/// of 16-bit values at +232 (an int slot) and an int at +236.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 240)]
public unsafe struct CExcpt
{
}
