using System.Runtime.InteropServices;

/// <summary>
/// The bidirectional print page: the checks and the radio 168…188 that DoDataExchange exchanges.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 192)]
public unsafe struct CBiDirPrintPage
{
}
