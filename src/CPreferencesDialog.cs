/*
 * Places each setting at a fixed byte offset over the sheet's native image, so moving a field or
 * changing its type shifts what the native side reads; the declared size of 304 must still cover
 * the last field.
 */
using System.Runtime.InteropServices;

/// <summary>
/// The preferences property sheet's native image: the MFC sheet, then the settings it hands
/// to its pages from +200.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 304)]
public unsafe struct CPreferencesDialog
{
    [FieldOffset(200)]
    public int m_nPmLanguage;

    [FieldOffset(204)]
    public int m_nEELPowerThreshold;

    [FieldOffset(208)]
    public int m_nEELLossThreshold;

    [FieldOffset(212)]
    public int m_nBreakPowerThreshold;

    [FieldOffset(216)]
    public int m_nBreakLossThreshold;

    [FieldOffset(220)]
    public int m_nLossSpliceThreshold;

    [FieldOffset(224)]
    public int m_bReflCalcManual;

    [FieldOffset(228)]
    public int m_bORLRelOrigin;

    [FieldOffset(232)]
    public int m_bAddStartConnEE;

    [FieldOffset(236)]
    public int m_bAddEndConnEE;

    [FieldOffset(240)]
    public int m_bEndNthReflON;

    [FieldOffset(244)]
    public int m_nEndNthReflCnt;

    /// <summary>
    /// Starts at 248, right after the int count at 244, which keeps the double on an 8-byte
    /// boundary.
    /// </summary>
    [FieldOffset(248)]
    public double m_dEndNthReflThres;

    [FieldOffset(256)]
    public int m_bEndNthBreakON;

    [FieldOffset(260)]
    public int m_nEndNthBreakCnt;

    [FieldOffset(264)]
    public TimeFormat m_TimeFormat;

    [FieldOffset(268)]
    public DateFormat m_DateFormat;

    [FieldOffset(272)]
    public int m_bSaveTracePrompt;

    [FieldOffset(276)]
    public int m_M9000bEELForced;

    [FieldOffset(280)]
    public int m_nFOTAFontSize;

    [FieldOffset(284)]
    public int m_bKeepPrimary;

    [FieldOffset(288)]
    public int m_ndBKm;

    /// <summary>
    /// Bytes 292 to 295 stay unused so this double starts at 296; it ends at 304, the declared
    /// Size.
    /// </summary>
    [FieldOffset(296)]
    public double m_dBackscatterLimit;
}
