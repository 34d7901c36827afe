// Stand-in for the native iOS-device layer: the memory its records and strings live in.
// The library reads 4-byte pointers and turns ints back into pointers, so every block lies
// below 2 GB: in a 32-bit process any heap block does; in a 64-bit one, a block reserved at a
// fixed low address.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

public static unsafe class LowMemory
{
    const long BlockSize = 0x10000000;
    static byte* next;
    static byte* end;
    static readonly Dictionary<uint, Stack<IntPtr>> freed = new Dictionary<uint, Stack<IntPtr>>();

    [DllImport("libc")]
    static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

    [DllImport("libc")]
    static extern int munmap(IntPtr addr, UIntPtr length);

    /// <summary>
    /// A zeroed block of at least size bytes below 2 GB.
    /// </summary>
    public static byte* Alloc(uint size)
    {
        size = (Math.Max(size, 1u) + 7) & ~7u;
        lock (freed)
        {
            Stack<IntPtr> list;
            byte* p;
            if (freed.TryGetValue(size, out list) && list.Count > 0)
            {
                p = (byte*)list.Pop();
                for (uint i = 0; i < size; i++) p[i] = 0;
                return p;
            }
            if (IntPtr.Size == 4)
            {
                p = (byte*)Marshal.AllocHGlobal((int)size);
                for (uint i = 0; i < size; i++) p[i] = 0;
                return p;
            }
            if (next == null) Reserve();
            if (next + size > end) throw new OutOfMemoryException("low memory block is full");
            p = next;
            next += size;
            return p;
        }
    }

    public static void Free(void* p, uint size)
    {
        size = (Math.Max(size, 1u) + 7) & ~7u;
        lock (freed)
        {
            if (!freed.ContainsKey(size)) freed[size] = new Stack<IntPtr>();
            freed[size].Push((IntPtr)p);
        }
    }

    /// <summary>
    /// A NUL-terminated copy of text in the given encoding; returns its address.
    /// </summary>
    public static uint String(string text, Encoding encoding)
    {
        byte[] bytes = encoding.GetBytes(text);
        byte* p = Alloc((uint)bytes.Length + 1);
        Marshal.Copy(bytes, 0, (IntPtr)p, bytes.Length);
        return (uint)p;
    }

    public static string Read(byte* p, Encoding encoding)
    {
        if (p == null) return "";
        int length = 0;
        while (p[length] != 0) length++;
        return encoding.GetString(p, length);
    }

    static void Reserve()
    {
        // PROT_READ|PROT_WRITE; MAP_PRIVATE|MAP_ANONYMOUS|MAP_NORESERVE|MAP_FIXED_NOREPLACE.
        for (long address = BlockSize; address + BlockSize <= 0x80000000L; address += BlockSize)
        {
            IntPtr p = mmap((IntPtr)address, (UIntPtr)(ulong)BlockSize, 3, 0x02 | 0x20 | 0x4000 | 0x100000, -1, IntPtr.Zero);
            if (p == (IntPtr)address)
            {
                next = (byte*)p;
                end = next + BlockSize;
                return;
            }
            if (p != (IntPtr)(-1)) munmap(p, (UIntPtr)(ulong)BlockSize);
        }
        throw new OutOfMemoryException("no free block below 2 GB");
    }
}
