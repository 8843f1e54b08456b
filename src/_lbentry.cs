using System.Runtime.InteropServices;

/// <summary>
/// An entry of the analysis page's owner-drawn list: its flag at 200 doubles the item height (OnMeasureItem).
/// The list item data points 8 bytes into the entry.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 204)]
public unsafe struct _lbentry
{
}
