/*
 * Checks that ModCoreApi.PtrToStringUtf8 reads unmanaged UTF-8 up to its zero byte, keeping the
 * two-byte Cyrillic letter whole, and turns a null pointer into an empty string.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace NewOfficeMod.Tests;

public class PtrToStringUtf8Tests
{
    [Fact]
    public void Utf8BytesComeBackWholeAndNullGivesEmpty()
    {
        byte[] bytes = Encoding.UTF8.GetBytes("Дa\0");
        IntPtr ptr = Marshal.AllocHGlobal(bytes.Length);
        try
        {
            Marshal.Copy(bytes, 0, ptr, bytes.Length);
            Assert.Equal("Дa", ModCoreApi.PtrToStringUtf8(ptr));
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
        Assert.Equal(string.Empty, ModCoreApi.PtrToStringUtf8(IntPtr.Zero));
    }
}
