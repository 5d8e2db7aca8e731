/*
 * Stores 8-, 16-, 32- and 64-bit integers, signed and unsigned, as a value XORed with a key drawn
 * from one shared static Random when the wrapper is built. Implicit conversion from the plain
 * integer runs the constructor and draws a fresh key. Conversion back XORs the two fields again,
 * so callers read and write plain numbers while the field holds other bits. The Confusion types
 * are structs that copy value and key together; the ConfusionMemory types are classes, so
 * variables share one instance. Types of 32 bits or fewer take keys from rand, the 64-bit types
 * from rand_long.
 */
using System;

/// <summary>
/// Holds the single Random shared by every wrapper; each constructor call advances it.
/// </summary>
public class ConfusionRandom
{
    /// <summary>
    /// Only the low 16 bits of the tick count are kept, so the seed lies between 0 and 65535.
    /// </summary>
    static Random rnd = new Random(
        (int)(System.DateTime.Now.Ticks & 0xffff));

    public static int rand()
    {
        // Next returns a non-negative int below int.MaxValue, so bit 31 of any key drawn here is
        // zero before narrowing.
        return rnd.Next();
    }

    public static long rand_long()
    {
        // The first Next fills bits 32 to 62 and the second bits 0 to 30; both are non-negative,
        // so widening the second adds no sign bits and the OR leaves the high half intact.
        return ((long)rnd.Next() << 32) | rnd.Next();
    }
}

/// <summary>
/// XOR undoes itself, so (x ^ k) ^ k == x for any key; a default struct, with both fields zero,
/// reads back as 0.
/// </summary>
public struct ConfusionInt8
{
    sbyte v;
    sbyte k;

    public ConfusionInt8(sbyte _v)
    {
        // The unchecked cast keeps only the low 8 bits of the random int. For input 5 with key 3,
        // v becomes 6, and 6 ^ 3 gives 5 back.
        k = (sbyte)ConfusionRandom.rand();
        v = (sbyte)(_v ^ k);
    }
    public override string ToString()
    {
        // Both sbytes widen to int with sign extension before the XOR, and the XOR of
        // sign-extended values equals the sign extension of their XOR, so negative values print
        // with their sign.
        return (v ^ k) + "";
    }
    public static implicit operator ConfusionInt8(sbyte _v)
    {
        // Every conversion draws a new key, so storing the same number twice leaves different bits
        // in v.
        return new ConfusionInt8(_v);
    }
    public static implicit operator sbyte(ConfusionInt8 _v)
    {
        return (sbyte)(_v.v ^ _v.k);
    }
}


public struct ConfusionUInt8
{
    byte v;
    public byte k;

    public ConfusionUInt8(byte _v)
    {
        k = (byte)ConfusionRandom.rand();
        v = (byte)(_v ^ k);
    }
    public override string ToString()
    {
        return (v ^ k) + "";
    }
    public static implicit operator ConfusionUInt8(byte _v)
    {
        return new ConfusionUInt8(_v);
    }
    public static implicit operator byte(ConfusionUInt8 _v)
    {
        return (byte)(_v.v ^ _v.k);
    }
}

public struct ConfusionInt16
{
    short v;
    short k;

    public ConfusionInt16(short _v)
    {
        k = (short)ConfusionRandom.rand();
        v = (short)(_v ^ k);
    }
    public override string ToString()
    {
        return (v ^ k) + "";
    }
    public static implicit operator ConfusionInt16(short _v)
    {
        return new ConfusionInt16(_v);
    }
    public static implicit operator short(ConfusionInt16 _v)
    {
        return (short)(_v.v ^ _v.k);
    }
}

public struct ConfusionUInt16
{
    ushort v;
    ushort k;

    public ConfusionUInt16(ushort _v)
    {
        k = (ushort)ConfusionRandom.rand();
        v = (ushort)(_v ^ k);
    }
    public override string ToString()
    {
        return (v ^ k) + "";
    }
    public static implicit operator ConfusionUInt16(ushort _v)
    {
        return new ConfusionUInt16(_v);
    }
    public static implicit operator ushort(ConfusionUInt16 _v)
    {
        return (ushort)(_v.v ^ _v.k);
    }
}

public struct ConfusionInt32
{
    int v;
    int k;

    public ConfusionInt32(int _v)
    {
        k = ConfusionRandom.rand();
        v = _v ^ k;
    }
    public override string ToString()
    {
        return (v ^ k) +"";
    }
    public static implicit operator ConfusionInt32(int _v)
    {
        return new ConfusionInt32(_v);
    }
    public static implicit operator int(ConfusionInt32 _v)
    {
        return _v.v ^ _v.k;
    }
}

public struct ConfusionUInt32
{
    uint v;
    uint k;

    public ConfusionUInt32(uint _v)
    {
        k = (uint)ConfusionRandom.rand();
        v = _v ^ k;
    }
    public override string ToString()
    {
        return (v ^ k) + "";
    }
    public static implicit operator ConfusionUInt32(uint _v)
    {
        return new ConfusionUInt32(_v);
    }
    public static implicit operator uint(ConfusionUInt32 _v)
    {
        return _v.v ^ _v.k;
    }
}

public struct ConfusionInt64
{
    long v;
    long k;

    public ConfusionInt64(long _v)
    {
        // The key comes from rand_long, so it covers the high 32 bits as well.
        k = ConfusionRandom.rand_long();
        v = _v ^ k;
    }
    public override string ToString()
    {
        return (v ^ k) + "";
    }
    public static implicit operator ConfusionInt64(long _v)
    {
        return new ConfusionInt64(_v);
    }
    public static implicit operator long(ConfusionInt64 _v)
    {
        return _v.v ^ _v.k;
    }
}

public struct ConfusionUInt64
{
    ulong v;
    ulong k;

    public ConfusionUInt64(ulong _v)
    {
        // The cast from long to ulong keeps the bits unchanged.
        k = (ulong)ConfusionRandom.rand_long();
        v = _v ^ k;
    }
    public override string ToString()
    {
        return (v ^ k) + "";
    }
    public static implicit operator ConfusionUInt64(ulong _v)
    {
        return new ConfusionUInt64(_v);
    }
    public static implicit operator ulong(ConfusionUInt64 _v)
    {
        return _v.v ^ _v.k;
    }
}

/// <summary>
/// As a reference type, assignment shares one instance, and passing a null reference to the
/// conversion to sbyte throws NullReferenceException.
/// </summary>
public class ConfusionMemoryInt8
{
    sbyte v;
    /// <summary>
    /// The constructor body replaces this initial key with a random one before v is set, so v is
    /// always encoded with the drawn key.
    /// </summary>
    sbyte k = 0x3b;

    public ConfusionMemoryInt8(sbyte _v)
    {
        k = (sbyte)ConfusionRandom.rand();
        v = (sbyte)(_v ^ k);
    }
    public override string ToString()
    {
        return (v ^ k) + "";
    }
    public static implicit operator ConfusionMemoryInt8(sbyte _v)
    {
        return new ConfusionMemoryInt8(_v);
    }
    public static implicit operator sbyte(ConfusionMemoryInt8 _v)
    {
        return (sbyte)(_v.v ^ _v.k);
    }
}

public class ConfusionMemoryUInt8
{
    byte v;
    byte k = 0x15;

    public ConfusionMemoryUInt8(byte _v)
    {
        k = (byte)ConfusionRandom.rand();
        v = (byte)(_v ^ k);
    }
    public override string ToString()
    {
        return (v ^ k) + "";
    }
    public static implicit operator ConfusionMemoryUInt8(byte _v)
    {
        return new ConfusionMemoryUInt8(_v);
    }
    public static implicit operator byte(ConfusionMemoryUInt8 _v)
    {
        return (byte)(_v.v ^ _v.k);
    }
}

public class ConfusionMemoryInt16
{
    short v;
    short k = 0x1234;

    public ConfusionMemoryInt16(short _v)
    {
        k = (short)ConfusionRandom.rand();
        v = (short)(_v ^ k);
    }
    public override string ToString()
    {
        return (v ^ k) + "";
    }
    public static implicit operator ConfusionMemoryInt16(short _v)
    {
        return new ConfusionMemoryInt16(_v);
    }
    public static implicit operator short(ConfusionMemoryInt16 _v)
    {
        return (short)(_v.v ^ _v.k);
    }
}

public class ConfusionMemoryUInt16
{
    ushort v;
    ushort k = 0x4321;

    public ConfusionMemoryUInt16(ushort _v)
    {
        k = (ushort)ConfusionRandom.rand();
        v = (ushort)(_v ^ k);
    }
    public override string ToString()
    {
        return (v ^ k) + "";
    }
    public static implicit operator ConfusionMemoryUInt16(ushort _v)
    {
        return new ConfusionMemoryUInt16(_v);
    }
    public static implicit operator ushort(ConfusionMemoryUInt16 _v)
    {
        return (ushort)(_v.v ^ _v.k);
    }
}

/// <summary>
/// Same scheme at 32 bits; the int key needs no cast, so bit 31 of the key is always zero.
/// </summary>
public class ConfusionMemoryInt32
{
    int v;
    int k = 305406799;

    public ConfusionMemoryInt32(int _v)
    {
        k = ConfusionRandom.rand();
        v = _v ^ k;
    }
    public override string ToString()
    {
        return (v ^ k) + "";
    }
    public static implicit operator ConfusionMemoryInt32(int _v)
    {
        return new ConfusionMemoryInt32(_v);
    }
    public static implicit operator int(ConfusionMemoryInt32 _v)
    {
        return _v.v ^ _v.k;
    }
}
public class ConfusionMemoryUInt32
{
    uint v;
    uint k = 1126241060u;

    public ConfusionMemoryUInt32(uint _v)
    {
        k = (uint)ConfusionRandom.rand();
        v = _v ^ k;
    }
    public override string ToString()
    {
        return (v ^ k) + "";
    }
    public static implicit operator ConfusionMemoryUInt32(uint _v)
    {
        return new ConfusionMemoryUInt32(_v);
    }
    public static implicit operator uint(ConfusionMemoryUInt32 _v)
    {
        return _v.v ^ _v.k;
    }
}
public class ConfusionMemoryInt64
{
    long v;
    long k = 1311712214541261345L;

    public ConfusionMemoryInt64(long _v)
    {
        k = ConfusionRandom.rand_long();
        v = _v ^ k;
    }
    public override string ToString()
    {
        return (v ^ k) + "";
    }
    public static implicit operator ConfusionMemoryInt64(long _v)
    {
        return new ConfusionMemoryInt64(_v);
    }
    public static implicit operator long(ConfusionMemoryInt64 _v)
    {
        return _v.v ^ _v.k;
    }
}

/// <summary>
/// Same scheme for unsigned 64-bit values, with the rand_long key reinterpreted bit for bit by the
/// ulong cast.
/// </summary>
public class ConfusionMemoryUInt64
{
    ulong v;
    ulong k = 4837168522670767787ul;

    public ConfusionMemoryUInt64(ulong _v)
    {
        k = (ulong)ConfusionRandom.rand_long();
        v = _v ^ k;
    }
    public override string ToString()
    {
        return (v ^ k) + "";
    }
    public static implicit operator ConfusionMemoryUInt64(ulong _v)
    {
        return new ConfusionMemoryUInt64(_v);
    }
    public static implicit operator ulong(ConfusionMemoryUInt64 _v)
    {
        // Decoding covers all 64 bits with no narrowing; for example, v of 0xF0 with key 0x0F
        // returns 0xFF.
        return _v.v ^ _v.k;
    }
}
