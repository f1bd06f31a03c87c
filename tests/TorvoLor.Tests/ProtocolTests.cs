/*
 * Checks by hand-worked bytes that serialConnect builds and checks HART and Modbus frames, packs
 * HART 6-bit ASCII, and that bufferTransfer converts floats, integers and text in the byte orders
 * these frames use. The HART frames read the static Form1.hart fields, so each test sets that
 * shared state before it builds a frame.
 */
using System;
using System.Linq;
using TorvoLor;
using Xunit;

namespace TorvoLor.Tests
{
    // 各项工作共用的规则：HART 组帧与异或校验、Modbus CRC、压缩 ASCII、bufferTransfer 转换（字节按手算）
    public class ProtocolTests
    {
        static byte[] Hex(string s)
        {
            return s.Split(' ').Select(x => Convert.ToByte(x, 16)).ToArray();
        }

        [Fact]
        public void HartFramesAreBuiltAndCheckedByXor()
        {
            var sc = new serialConnect();
            Form1.hart.slave_addr = 0;
            // Short frame: five FF preamble bytes, then delimiter 02, address, command, byte count
            // and a checksum that XORs the bytes from the delimiter on: 02^00^00^00 = 02.
            Assert.Equal(Hex("FF FF FF FF FF 02 00 00 00 02"), sc.Hart_ByteFrameArrayGenerate(0, new byte[0], 0));

            Form1.hart.data_pulse.Device_Type_ID0 = 0xE5;
            Form1.hart.data_pulse.Device_Type_ID1 = 0x3F;
            Form1.hart.data_pulse.Device_ID0 = 1;
            Form1.hart.data_pulse.Device_ID1 = 2;
            Form1.hart.data_pulse.Device_ID2 = 3;
            // Long frame under delimiter 82, with 0xE5 carried as 0x25, its top two bits cleared.
            // The checksum traces as 82^25^3F^01^02^03^01^00 = 99.
            Assert.Equal(Hex("FF FF FF FF FF 82 25 3F 01 02 03 01 00 99"), sc.Hart_ByteFrameArrayGenerate(1, new byte[0], 0));
            // The byte count and data join the checksum: up to address 98, ^91 = 09, ^01 = 08, ^07
            // = 0F.
            Assert.Equal(Hex("FF FF FF FF FF 82 25 3F 01 02 03 91 01 07 0F"), sc.Hart_ByteFrameArrayGenerate(0x91, new byte[] { 7 }, 1));

            byte[] reply = Hex("FF FF FF FF FF 86 25 3F 01 02 03 01 07 00 00 2D 40 60 00 00 97");
            Assert.True(sc.Hart_XOR_Check(reply, reply.Length));
            // Index 16 is the float's first byte (40 to 41), so one flipped bit must break the
            // XOR.
            reply[16] ^= 0x01;
            Assert.False(sc.Hart_XOR_Check(reply, reply.Length));
        }

        [Fact]
        public void ModbusFramesCarryCrcLowByteFirstAndTheCheckRejectsABadOne()
        {
            var sc = new serialConnect();
            Assert.Equal(Hex("AA 03 01 F4 00 08 1D D9"), sc.readByteArrayGenerate(500, 8));
            Assert.Equal(Hex("AA 10 00 09 00 01 02 00 01 EC 3E"), sc.ModifyByteArrayGenerate(9, (byte)1));
            // Take(9) compares only header and data, leaving out the two CRC bytes.
            Assert.Equal(Hex("AA 10 00 09 00 01 02 01 02"), sc.ModifyByteArrayGenerate(9, (byte)1, (byte)2).Take(9));
            // 奇数长度的文字按整寄存器写：5 个字符 → 3 个寄存器、6 字节，末字节补 0
            Assert.Equal(Hex("AA 10 00 1D 00 03 06 41 42 43 44 45 00"), sc.ModifyByteArrayGenerate(0x1D, "ABCDE", 5).Take(13));
            // 13 data bytes plus the two CRC bytes.
            Assert.Equal(15, sc.ModifyByteArrayGenerate(0x1D, "ABCDE", 5).Length);

            Assert.True(sc.CRC16_Modebus_Check(Hex("AA 03 02 00 01 5C 5C"), 7));
            Assert.True(sc.CRC16_Modebus_Check(Hex("AA 10 00 09 00 01 C8 10"), 8));
            // A changed data byte under the old CRC fails, as does a changed CRC byte.
            Assert.False(sc.CRC16_Modebus_Check(Hex("AA 03 02 00 02 5C 5C"), 7));
            Assert.False(sc.CRC16_Modebus_Check(Hex("AA 10 00 09 00 01 C8 11"), 8));
        }

        [Fact]
        public void PackedAsciiRoundTrips()
        {
            var sc = new serialConnect();
            byte[] codes = "ABC@".Select(c => sc.TagToPackedASCII(c.ToString())).ToArray();
            // A=1, B=2, C=3, @=0 as 6-bit codes 000001 000010 000011 000000 pack into 0000 0100
            // 0010 0000 1100 0000 = 04 20 C0.
            byte[] packed = sc.Bit6ToBit8(codes);
            Assert.Equal(Hex("04 20 C0"), packed);
            Assert.Equal("ABC@", serialConnect.HART_ASCII_Decode(packed, 3));
        }

        [Fact]
        public void BufferTransferConvertsInTheByteOrderItsCallersUse()
        {
            var bt = new bufferTransfer();
            // 1.0f = 0x3F800000：FloatToHex 低字节在前，HART 发送 [3]..[0] 即高字节在前
            Assert.Equal(Hex("00 00 80 3F"), bt.FloatToHex(1.0f));
            Assert.Equal(Hex("00 00 80 3F"), bt.StringFloatToHex("1"));
            // The HART reader takes four bytes high-first from offset 1, so 40 60 00 00 gives 3.5.
            // ByteArrayToFloat takes them low-first.
            Assert.Equal(3.5f, bt.Hart_ByteArrayToFloat(Hex("00 40 60 00 00"), 1));
            Assert.Equal(3.5f, bt.ByteArrayToFloat(Hex("00 00 60 40"), 0));
            Assert.Equal(0f, bt.ByteArrayToFloatLimit(Hex("00 00 C0 7F"), 0));          // NaN
            Assert.Equal(0f, bt.Hart_ByteArrayToFloatLimit(Hex("7F 80 00 00"), 0));     // +∞
            Assert.Equal(3.5f, bt.Hart_ByteArrayToFloatLimit(Hex("40 60 00 00"), 0));

            Assert.Equal(0x1234, bt.byte2ToInt(Hex("AA 12 34"), 1));
            Assert.Equal(Hex("01 02 03 04"), bt.IntToByteArray2(0x01020304));
            // 13568 = 0x3500, high byte first.
            Assert.Equal(Hex("35 00"), bt.charToByte((char)13568));
            Assert.Equal("FF 02 0A", bt.ByteArrayToHexString(Hex("FF 02 0A")));
            Assert.Equal("", bt.ByteArrayToHexString(new byte[0]));

            byte[] ascii = Hex("AA 03 08 54 41 47 31 00 00 00 00");
            Assert.Equal("TAG1", bt.ASCIIbyteArrayToASCIIString(ascii, 3, 8));
            // With the flag set, reading ends at the first zero, so the 42 after it is dropped.
            Assert.Equal("AG", bt.ASCIIbyteArrayToASCIIString(Hex("41 47 00 42"), 0, 4, true));
            // Bytes past the end of the source come back as zero.
            Assert.Equal(Hex("47 31 00 00"), bt.byteArrayToArray(Hex("54 41 47 31"), 2, 4));
        }
    }
}
