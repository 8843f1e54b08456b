using System.Runtime.InteropServices;

/// <summary>
/// The power meter document's native image: the MFC document (path at +36), then its own
/// members from +216. m_nValuesPerItem (1 to 4) is what GetValuesPerItem reports, m_bRawValues what AreValuesRaw
/// reports; m_VIIF holds 64 items of 32 bytes.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 2280)]
public unsafe struct CPowerMeterDoc
{
    [FieldOffset(216)]
    public int m_nElapsedTime;

    [FieldOffset(220)]
    public int m_nValuesPerItem;

    [FieldOffset(224)]
    public int m_bRawValues;

    [FieldOffset(232)]
    public ItemArray m_VIIF;

    /// <summary>The document's items, inline.</summary>
    [System.Runtime.CompilerServices.InlineArray(64)]
    public struct ItemArray
    {
        private VALUE_ITEM_IN_FILE m_item;
    }
}
