/// <summary>
/// Where a trace's display is measured from. The graph keeps one block of extents per mode at
/// +408 + 32 * mode; the trace numbers the end mode 3 (GetDisplayMode, GetDisplayExtents).
/// </summary>
public enum _DISPLAY_FROM_MODE
{
    DISPLAY_FROM_START = 0,
    DISPLAY_FROM_EVENT = 1,
    DISPLAY_FROM_CURSOR = 2,
    DISPLAY_FROM_END = 4
}

/// <summary>The loss type of an LSA range (GetLsaLossType maps these to the trace's 2 and 4).</summary>
public enum _FCURSOR_LOSS
{
    FCURSOR_LOSS_SPLICE,
    FCURSOR_LOSS_ATTENUATION
}

/// <summary>The side of an LSA range; the trace numbers them right 0, left 1.</summary>
public enum LsaCursorPart
{
    Left,
    Right
}
