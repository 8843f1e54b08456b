using System.Runtime.InteropServices;

/// <summary>
/// One field of a report table; GetTableWidth reads its length.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 4)]
public unsafe struct TABLE_FIELD_DEF
{
    [FieldOffset(0)]
    public int nLen;
}
