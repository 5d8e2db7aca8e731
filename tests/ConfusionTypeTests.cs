/*
 * Tests the masked integer wrapper types through their implicit conversions in and out, and tests
 * the key generator. Each test builds instances from plain values and checks the value read back
 * and the text form. It also reads the private field v through reflection to check that the stored
 * value is masked and that it differs between instances. The memory types are also checked for
 * reference sharing and for throwing on null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

public class ConfusionTypeTests
{
    // Reads the stored (masked) field of sixteen fresh instances of one plain value and checks that
    // it is not always the plain value and that it changes between instances.
    static void AssertStoredMasked<T>(Func<T> make, object plain)
    {
        var stored = new List<object>();
        for (int i = 0; i < 16; i++)
        {
            T item = make();
            // Reads the non-public instance field v directly, without going through the
            // conversion; if no such field exists, GetField returns null and the call throws,
            // which fails the test.
            stored.Add(typeof(T).GetField("v", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(item));
        }
        // Passes if at least one of the sixteen stored values differs from the plain value, so a
        // wrapper that stores values unmasked fails.
        Assert.Contains(stored, s => !s.Equals(plain));
        // Requires at least two distinct stored values; a key fixed per type would make all
        // sixteen equal.
        Assert.True(stored.Distinct().Count() > 1);
    }

    /// <summary>
    /// The caller has already converted masked into read, so this checks both the conversion result
    /// and that the wrapper's ToString gives the same text as the plain value's.
    /// </summary>
    static void AssertReads(object masked, object read, object plain)
    {
        Assert.Equal(plain, read);
        Assert.Equal(plain.ToString(), masked.ToString());
    }

    [Fact]
    public void ValueTypesGiveBackMinAndMaxByConversionAndText()
    {
        // Each width is tried at both extremes, where the sign bit or every bit is set, so a
        // masking step that loses a high bit fails here.
        ConfusionInt8 i8 = sbyte.MinValue; AssertReads(i8, (sbyte)i8, sbyte.MinValue);
        i8 = sbyte.MaxValue; AssertReads(i8, (sbyte)i8, sbyte.MaxValue);
        ConfusionUInt8 u8 = byte.MinValue; AssertReads(u8, (byte)u8, byte.MinValue);
        u8 = byte.MaxValue; AssertReads(u8, (byte)u8, byte.MaxValue);
        ConfusionInt16 i16 = short.MinValue; AssertReads(i16, (short)i16, short.MinValue);
        i16 = short.MaxValue; AssertReads(i16, (short)i16, short.MaxValue);
        ConfusionUInt16 u16 = ushort.MinValue; AssertReads(u16, (ushort)u16, ushort.MinValue);
        u16 = ushort.MaxValue; AssertReads(u16, (ushort)u16, ushort.MaxValue);
        ConfusionInt32 i32 = int.MinValue; AssertReads(i32, (int)i32, int.MinValue);
        i32 = int.MaxValue; AssertReads(i32, (int)i32, int.MaxValue);
        ConfusionUInt32 u32 = uint.MinValue; AssertReads(u32, (uint)u32, uint.MinValue);
        u32 = uint.MaxValue; AssertReads(u32, (uint)u32, uint.MaxValue);
        ConfusionInt64 i64 = long.MinValue; AssertReads(i64, (long)i64, long.MinValue);
        i64 = long.MaxValue; AssertReads(i64, (long)i64, long.MaxValue);
        ConfusionUInt64 u64 = ulong.MinValue; AssertReads(u64, (ulong)u64, ulong.MinValue);
        u64 = ulong.MaxValue; AssertReads(u64, (ulong)u64, ulong.MaxValue);
    }

    [Fact]
    public void DefaultValueTypesReadZero()
    {
        // A default instance, never built by conversion, must still read as zero.
        Assert.Equal(0, (sbyte)default(ConfusionInt8));
        Assert.Equal(0, (byte)default(ConfusionUInt8));
        Assert.Equal(0, (short)default(ConfusionInt16));
        Assert.Equal(0, (ushort)default(ConfusionUInt16));
        Assert.Equal(0, (int)default(ConfusionInt32));
        Assert.Equal(0u, (uint)default(ConfusionUInt32));
        Assert.Equal(0L, (long)default(ConfusionInt64));
        Assert.Equal(0ul, (ulong)default(ConfusionUInt64));
    }

    [Fact]
    public void ValueTypesStoreMaskedWithAFreshKeyEachTime()
    {
        // Each lambda converts the literal again, so every call goes through the implicit
        // conversion and yields a separate instance.
        AssertStoredMasked<ConfusionInt8>(() => (sbyte)-5, (sbyte)-5);
        AssertStoredMasked<ConfusionUInt8>(() => (byte)5, (byte)5);
        AssertStoredMasked<ConfusionInt16>(() => (short)-5, (short)-5);
        AssertStoredMasked<ConfusionUInt16>(() => (ushort)5, (ushort)5);
        AssertStoredMasked<ConfusionInt32>(() => -5, -5);
        AssertStoredMasked<ConfusionUInt32>(() => 5u, 5u);
        AssertStoredMasked<ConfusionInt64>(() => -5L, -5L);
        AssertStoredMasked<ConfusionUInt64>(() => 5ul, 5ul);
    }

    [Fact]
    public void MemoryTypesGiveBackMinAndMaxAndStoreMasked()
    {
        // Memory types are checked at one extreme each: the minimum for signed widths, the maximum
        // for unsigned ones.
        ConfusionMemoryInt8 i8 = sbyte.MinValue; AssertReads(i8, (sbyte)i8, sbyte.MinValue);
        ConfusionMemoryUInt8 u8 = byte.MaxValue; AssertReads(u8, (byte)u8, byte.MaxValue);
        ConfusionMemoryInt16 i16 = short.MinValue; AssertReads(i16, (short)i16, short.MinValue);
        ConfusionMemoryUInt16 u16 = ushort.MaxValue; AssertReads(u16, (ushort)u16, ushort.MaxValue);
        ConfusionMemoryInt32 i32 = int.MinValue; AssertReads(i32, (int)i32, int.MinValue);
        ConfusionMemoryUInt32 u32 = uint.MaxValue; AssertReads(u32, (uint)u32, uint.MaxValue);
        ConfusionMemoryInt64 i64 = long.MinValue; AssertReads(i64, (long)i64, long.MinValue);
        ConfusionMemoryUInt64 u64 = ulong.MaxValue; AssertReads(u64, (ulong)u64, ulong.MaxValue);

        AssertStoredMasked<ConfusionMemoryInt8>(() => (sbyte)-5, (sbyte)-5);
        AssertStoredMasked<ConfusionMemoryUInt8>(() => (byte)5, (byte)5);
        AssertStoredMasked<ConfusionMemoryInt16>(() => (short)-5, (short)-5);
        AssertStoredMasked<ConfusionMemoryUInt16>(() => (ushort)5, (ushort)5);
        AssertStoredMasked<ConfusionMemoryInt32>(() => -5, -5);
        AssertStoredMasked<ConfusionMemoryUInt32>(() => 5u, 5u);
        AssertStoredMasked<ConfusionMemoryInt64>(() => -5L, -5L);
        AssertStoredMasked<ConfusionMemoryUInt64>(() => 5ul, 5ul);
    }

    [Fact]
    public void MemoryCopiesShareOneObjectAndAssigningMakesANewOne()
    {
        ConfusionMemoryInt32 first = 42;
        // Assigning one variable to another copies only the reference, so both names point at one
        // object holding 42.
        ConfusionMemoryInt32 copy = first;
        Assert.Same(first, copy);
        Assert.Equal(42, (int)copy);

        // Assigning a plain value builds a new object, and first still reads 42, so the shared
        // object is left unchanged.
        copy = 7;
        Assert.NotSame(first, copy);
        Assert.Equal(42, (int)first);
        Assert.Equal(7, (int)copy);
    }

    [Fact]
    public void ReadingANullMemoryTypeThrows()
    {
        // Converting a null reference is expected to throw rather than yield zero; each lambda
        // returns the converted value so that Assert.Throws observes the exception.
        Assert.Throws<NullReferenceException>(() => (sbyte)(ConfusionMemoryInt8)null);
        Assert.Throws<NullReferenceException>(() => (byte)(ConfusionMemoryUInt8)null);
        Assert.Throws<NullReferenceException>(() => (short)(ConfusionMemoryInt16)null);
        Assert.Throws<NullReferenceException>(() => (ushort)(ConfusionMemoryUInt16)null);
        Assert.Throws<NullReferenceException>(() => (int)(ConfusionMemoryInt32)null);
        Assert.Throws<NullReferenceException>(() => (uint)(ConfusionMemoryUInt32)null);
        Assert.Throws<NullReferenceException>(() => (long)(ConfusionMemoryInt64)null);
        Assert.Throws<NullReferenceException>(() => (ulong)(ConfusionMemoryUInt64)null);
    }

    [Fact]
    public void RandomKeysKeepTheirClearBitsAndVary()
    {
        var ints = new List<int>();
        var longs = new List<long>();
        for (int i = 0; i < 1000; i++)
        {
            ints.Add(ConfusionRandom.rand());
            longs.Add(ConfusionRandom.rand_long());
        }
        // Every int key must be non-negative, meaning its sign bit is clear.
        Assert.All(ints, x => Assert.True(x >= 0));
        // The mask has only bits 63 and 31 set, so the AND is zero only when both bits are clear
        // in the key.
        Assert.All(longs, x => Assert.Equal(0L, x & unchecked((long)0x8000000080000000UL)));
        // More than one distinct value in each list shows that neither generator returns a
        // constant.
        Assert.True(ints.Distinct().Count() > 1);
        Assert.True(longs.Distinct().Count() > 1);
    }
}
