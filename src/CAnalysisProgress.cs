using System.Runtime.InteropServices;

/// <summary>
/// The analysis progress dialog's image: the progress control 1156 at 148 and the text of control
/// 1157 at 264 (DoDataExchange).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 268)]
public unsafe struct CAnalysisProgress
{
}
