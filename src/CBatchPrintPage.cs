using System.Runtime.InteropServices;

/// <summary>
/// The batch print page: the checks, the radio and the count 168…196 that DoDataExchange exchanges.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 200)]
public unsafe struct CBatchPrintPage
{
}
