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
            s_arenaNext += (Math.Max(size, 1u) + 7) & ~7L;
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
