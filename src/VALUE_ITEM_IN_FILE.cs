using System.Runtime.InteropServices;

/// <summary>
/// One power meter item as stored in its file: up to four values (float) with their presence
/// flags, and the characteristics bits that GetItemValues tests.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 32)]
public unsafe struct VALUE_ITEM_IN_FILE
{
    [FieldOffset(0)]
    public short sPEValue_Characteristics;

    [FieldOffset(2)]
    public short sPEe;

    [FieldOffset(4)]
    public float fnPEVal;

    [FieldOffset(8)]
    public short sPEe_R;

    [FieldOffset(12)]
    public float fnPEVal_R;

    [FieldOffset(16)]
    public short sPEe_L;

    [FieldOffset(20)]
    public float fnPEVal_L;

    [FieldOffset(24)]
    public short sPEe_G;

    [FieldOffset(28)]
    public float fnPEVal_G;
}
