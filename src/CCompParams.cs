using System.Runtime.InteropServices;

/// <summary>
/// The compression callbacks' parameter block (ReadBuf, WriteBuf): the read cursor at 0, the write cursor at
/// 4, the bytes left at 8, the running total at 12 and the capacity at 16.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 20)]
public unsafe struct CCompParams
{
}
