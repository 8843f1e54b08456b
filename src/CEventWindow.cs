using System.Runtime.InteropServices;

/// <summary>
/// The event window (a control bar): in use at 200, the owner's kind at 204 (0 analysis page, 1
/// graph view) and the owner at 208 (AttachOwner), the trace, event and colour at 212…220 (SetCurrentEvent), the marker
/// rectangle at 224 (OnInitDialog) and the five texts at 240…256 that DoDataExchange exchanges.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 260)]
public unsafe struct CEventWindow
{
}
