using System.Runtime.InteropServices;

/// <summary>
/// The bidirectional print specification dialog: the flag at 148 (control 1354 hidden, file name
/// check skipped), the values 152…192 and the count at 200 that DoDataExchange exchanges.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 204)]
public unsafe struct CBiDirPrintSpec
{
}
