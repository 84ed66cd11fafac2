using System;
using LANRAREL.Common;
using LANRAREL.Common.Security;
using Xunit;

public class NetworkTests
{
    [Fact]
    public void CompactUint32UsesOneTwoFourOrFiveBytesAndReadsBack()
    {
        uint[] values = { 0, 0x7F, 0x80, 0x3FFF, 0x4000, 0x1FFFFFFF, 0x20000000, 0xFFFFFFFF };
        int[] sizes = { 1, 1, 2, 2, 4, 4, 5, 5 };
        for (int i = 0; i < values.Length; i++)
        {
            OctetsStream os = new OctetsStream();
            os.compact_uint32(values[i]);
            Assert.Equal(sizes[i], os.size());
            Assert.Equal(values[i], os.uncompact_uint32());
            Assert.True(os.eos());
        }
        // An Octets is marshalled with a compact length: 200 bytes take a 2-byte length.
        OctetsStream s = new OctetsStream();
        s.marshal(new Octets(new byte[200]));
        Assert.Equal(202, s.size());
        Assert.Equal(200, s.unmarshal_Octets().size());
    }

    [Fact]
    public void Arc4FollowedByItsInverseGivesThePlaintextBack()
    {
        Octets key = new Octets(new byte[] { 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, 11, 12, 13, 14, 15, 16 });
        Security enc = Security.Create("ARCFOURSECURITY");
        Security dec = Security.Create("ARCFOURSECURITY");
        enc.SetParameter(key);
        dec.SetParameter(key);
        OctetsStream plain = new OctetsStream();
        plain.marshal(1765600000).marshal(-2L).marshal(new Octets("demo_user"));
        Octets data = new Octets(plain);
        enc.Update(data);
        Assert.NotEqual(plain.getBytes(), data.getBytes());
        // The stream is deciphered in two pieces, as it arrives from a socket.
        Octets first = new Octets(data, 0, 5);
        Octets rest = new Octets(data, 5, data.size() - 5);
        dec.Update(first);
        dec.Update(rest);
        first.insert(first.size(), rest);
        Assert.Equal(plain.getBytes(), first.getBytes());
    }

    [Fact]
    public void DecompressArc4DeciphersThenExpandsLiteralsAndCopies()
    {
        // RFC 2118 bits: literals 'a' 'b' 'c', copy (offset 3, length 6), literal 0xF4, flush
        // (offset 0) to the byte boundary, literal 'z'.
        string bits = "01100001" + "01100010" + "01100011" + "1111000011" + "1010" + "101110100" + "1111000000";
        while (bits.Length % 8 != 0)
            bits += "0";
        bits += "01111010";
        byte[] packed = new byte[bits.Length / 8];
        for (int i = 0; i < bits.Length; i++)
            if (bits[i] == '1')
                packed[i / 8] |= (byte)(0x80 >> (i % 8));
        Octets key = new Octets(new byte[] { 1, 2, 3, 4 });
        Security enc = Security.Create("ARCFOURSECURITY");
        enc.SetParameter(key);
        Octets wire = enc.Update(new Octets(packed));
        Security dec = Security.Create("DECOMPRESSARCFOURSECURITY");
        dec.SetParameter(key);
        Octets output = new Octets();
        // One byte at a time: symbols split across reads wait for their remaining bits.
        for (int i = 0; i < wire.size(); i++)
            output.insert(output.size(), dec.Update(new Octets(wire, i, 1)));
        Assert.Equal(new byte[] { 0x61, 0x62, 0x63, 0x61, 0x62, 0x63, 0x61, 0x62, 0x63, 0xF4, 0x7A }, output.getBytes());
    }
}
