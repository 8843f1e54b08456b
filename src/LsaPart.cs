/// <summary>
/// The LSA cursor part, in the order of the frame's LSA handlers; Module1's older frame routines
/// pass 1 for the left start and 4 for the right end.
/// </summary>
public enum LsaPart
{
    LeftStart = 1,
    LeftEnd = 2,
    RightStart = 3,
    RightEnd = 4,
}
