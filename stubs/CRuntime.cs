// Stand-in for the C runtime: the native heap (one arena mapped below 2 GB, so a pointer fits an
// int slot of the program's 32-bit layouts), memcpy, labs, the time zone and the exit callbacks.
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    private const long ArenaBase = 0x10000000;
    private const long ArenaSize = 0x20000000;
    private static long s_arenaNext;

    [DllImport("libc", SetLastError = true)]
    private static extern nint mmap(nint addr, nuint length, int prot, int flags, int fd, nint offset);

    /// <summary>
    /// Zero-filled memory from the arena, 8-byte aligned. The arena is mapped once, at a low
    /// address, on the first call.
    /// </summary>
    internal static void* @new(uint size)
    {
        lock (typeof(Module1))
        {
            if (s_arenaNext == 0)
            {
                // PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE
                nint p = mmap((nint)ArenaBase, (nuint)ArenaSize, 3, 0x02 | 0x20 | 0x100000, -1, 0);
                if (p != (nint)ArenaBase)
                {
                    throw new OutOfMemoryException("the native arena could not be mapped below 2 GB");
                }
                s_arenaNext = ArenaBase + 8;
            }
            long block = s_arenaNext;
            s_arenaNext += ((long)Math.Max(size, 1u) + 7) & ~7L;
            if (s_arenaNext > ArenaBase + ArenaSize)
            {
                throw new OutOfMemoryException("the native arena is full");
            }
            return (void*)block;
        }
    }

    /// <summary>The arena never reuses a block, so deleting only lets the block go.</summary>
    internal static void delete(void* p)
    {
    }
}

/// <summary>The C runtime's broken-down time, in its C layout.</summary>
public struct tm
{
    public int tm_sec;
    public int tm_min;
    public int tm_hour;
    public int tm_mday;
    public int tm_mon;
    public int tm_year;
    public int tm_wday;
    public int tm_yday;
    public int tm_isdst;
}

/// <summary>The C runtime's FILE: only passed by pointer, no member is read.</summary>
public struct _iobuf
{
}

internal unsafe partial class Module1
{
    private static int* s_timezone;

    /// <summary>malloc over the arena: null when the arena cannot hold the block.</summary>
    internal static void* malloc(uint size)
    {
        lock (typeof(Module1))
        {
            long used = s_arenaNext == 0 ? 8 : s_arenaNext - ArenaBase;
            if (size > ArenaSize - used - 8)
            {
                return null;
            }
        }
        return @new(size);
    }

    /// <summary>free of a block that malloc gave, as an int slot holds it.</summary>
    internal static void free(int p)
    {
        delete((void*)p);
    }

    internal static void* memcpy(void* dst, void* src, uint count)
    {
        Buffer.MemoryCopy(src, dst, count, count);
        return dst;
    }

    internal static int labs(int x)
    {
        return x < 0 ? -x : x;
    }

    /// <summary>The C runtime's _timezone: seconds west of UTC of the machine's standard time.</summary>
    internal static int* __timezone()
    {
        if (s_timezone == null)
        {
            s_timezone = (int*)@new(4);
        }
        *s_timezone = -(int)TimeZoneInfo.Local.BaseUtcOffset.TotalSeconds;
        return s_timezone;
    }

    /// <summary>
    /// Local broken-down time to seconds since 1970 UTC; out-of-range fields are carried over and
    /// written back normalized, with the weekday, year day and daylight flag. -1 before 1970 or
    /// after the year 3000.
    /// </summary>
    internal static long _mktime64(tm* t)
    {
        DateTime local;
        try
        {
            local = new DateTime(1900, 1, 1).AddYears(t->tm_year).AddMonths(t->tm_mon).AddDays(t->tm_mday - 1)
                .AddHours(t->tm_hour).AddMinutes(t->tm_min).AddSeconds(t->tm_sec);
        }
        catch (ArgumentOutOfRangeException)
        {
            return -1;
        }
        TimeZoneInfo zone = TimeZoneInfo.Local;
        long seconds = (long)(local - zone.GetUtcOffset(local) - DateTime.UnixEpoch).TotalSeconds;
        if (seconds < 0 || local.Year > 3000)
        {
            return -1;
        }
        t->tm_sec = local.Second;
        t->tm_min = local.Minute;
        t->tm_hour = local.Hour;
        t->tm_mday = local.Day;
        t->tm_mon = local.Month - 1;
        t->tm_year = local.Year - 1900;
        t->tm_wday = (int)local.DayOfWeek;
        t->tm_yday = local.DayOfYear - 1;
        t->tm_isdst = zone.IsDaylightSavingTime(local) ? 1 : 0;
        return seconds;
    }

    /// <summary>The C runtime's clean-up without exit: nothing native to clean up.</summary>
    internal static void _cexit()
    {
    }

    internal static void _exit_callback()
    {
    }

    internal static void _app_exit_callback()
    {
    }
}
