using System.Runtime.InteropServices;

/// <summary>
/// The dialog that applies a template: the values 148…168 that DoDataExchange exchanges.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 172)]
public unsafe struct CDlgApplyFASTemplate
{
}
