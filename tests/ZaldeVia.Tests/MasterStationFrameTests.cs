using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xunit;
using ZaldeVia.Common;

/// <summary>
/// The master station's own settings: network, MAC, identity, and the 0100 block of pin functions,
/// safe states and cycle times, as the pages write and read them.
/// </summary>
public class MasterStationFrameTests
{
    static readonly byte[] Network = { 0x0A, 0x01, 0xA8, 0xC0, 0x00, 0xFF, 0xFF, 0xFF, 0x01, 0x01, 0xA8, 0xC0 };

    [Fact]
    public void NetworkIsWrittenLastOctetFirstAndReadBackInThePagesOrder()
    {
        string write = ClassHelper.GetIoLinkCommand("05", "0011", new List<string[]> { "192.168.1.10".Split('.'), "255.255.255.0".Split('.'), "192.168.1.1".Split('.') });
        Assert.Equal(Frames.Hex(Frames.Reply(0x05, 0x0011, Network)), write, ignoreCase: true);
        // FunctionsVM.NetRead sends this frame as it is.
        Assert.Equal("68030001110012" + "16", ClassHelper.GetIoLinkCommand("01", "0011"));

        string[] parts = ClassHelper.Getdisplaydata(Frames.Reply(0x01, 0x0011, Network)).Split('.');
        Assert.Equal("192.168.1.10", parts[3] + "." + parts[2] + "." + parts[1] + "." + parts[0]);
        Assert.Equal("255.255.255.0", parts[7] + "." + parts[6] + "." + parts[5] + "." + parts[4]);
        Assert.Equal("192.168.1.1", parts[11] + "." + parts[10] + "." + parts[9] + "." + parts[8]);
    }

    [Fact]
    public void MacIsWrittenAsShownAndReadBackAsSixOctets()
    {
        string[] mac = { "00", "1A", "2B", "3C", "4D", "5E" };
        byte[] content = { 0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E };
        Assert.Equal(Frames.Hex(Frames.Reply(0x05, 0x0010, content)), ClassHelper.GetIoLinkCommand("05", "0010", new List<string[]> { mac }), ignoreCase: true);

        // FunctionsVM drops the seventh part, the empty one after the last space.
        List<string> read = ClassHelper.Getdisplaydata(Frames.Reply(0x01, 0x0010, content)).Split(' ').ToList();
        read.RemoveAt(6);
        Assert.Equal(mac, read);
    }

    [Fact]
    public void OrderNumberIsReadAsText()
    {
        Assert.Equal("ZV-IOL8", ClassHelper.Getdisplaydata(Frames.Reply(0x01, 0x0001, Encoding.ASCII.GetBytes("ZV-IOL8"))));
        // 19 characters make a length byte of 0x16, which is not the frame's end.
        Assert.Equal("ZV-IOL8-0123456789A", ClassHelper.Getdisplaydata(Frames.Reply(0x01, 0x0001, Encoding.ASCII.GetBytes("ZV-IOL8-0123456789A"))));
        Assert.Equal("5A562D494F4C3830", ClassHelper.AsciiToHex("ZV-IOL80"));
    }

    [Fact]
    public void WriteAcknowledgementAndWrongChecksumGiveNoText()
    {
        Assert.Equal(string.Empty, ClassHelper.Getdisplaydata(Frames.Reply(0x05, 0x0011)));
        byte[] reply = Frames.Reply(0x01, 0x0001, Encoding.ASCII.GetBytes("ZV-IOL8"));
        reply[reply.Length - 2]++;
        Assert.Equal(string.Empty, ClassHelper.Getdisplaydata(reply));
        Assert.Null(ClassHelper.GetDisplayModel<ZaldeVia.Models.SlaveIndexInfomation>(reply));
    }

    // Pin 4: port 0 IO-link (11), port 7 output (10); Pin 2: port 0 normally close input (01).
    static readonly byte[] Functions = { 0x03, 0x80, 0x01, 0x00 };
    // Pin 4: port 0 last value (10); Pin 2: port 7 "1" (01).
    static readonly byte[] SafeStates = { 0x02, 0x00, 0x00, 0x40 };

    [Fact]
    public void PinBlockIsWrittenAsFunctionsSafeStatesAndCycleTimes()
    {
        // The pages write cycle-time bytes as lower-case hex at 24 × (port + 1).
        string[] block = ClassHelper.ByteToStringArry(new byte[216]);
        block[24] = "05";
        block[48] = "7c";
        string write = ClassHelper.GetIoLinkCommand("05", "0100", new List<string[]> { ClassHelper.ByteToStringArry(Functions), ClassHelper.ByteToStringArry(SafeStates), block });

        byte[] blockBytes = new byte[216];
        blockBytes[24] = 0x05;
        blockBytes[48] = 0x7C;
        Assert.Equal(Frames.Hex(Frames.Reply(0x05, 0x0100, Functions.Concat(SafeStates).Concat(blockBytes).ToArray())), write, ignoreCase: true);
    }

    [Fact]
    public void PinBlockIsReadAsChannelPairsAndCycleTimesInEachRange()
    {
        byte[] block = new byte[216];
        block[24] = 0x05;
        block[48] = 0x44;
        block[72] = 0x85;
        string[] parts = ClassHelper.Getdisplaydata(Frames.Reply(0x01, 0x0100, Functions.Concat(SafeStates).Concat(block).ToArray())).Split('~');

        // Port 7 first, port 0 last; Pin 4 '_' Pin 2.
        Assert.Equal("10.00.00.00.00.00.00.11_00.00.00.00.00.00.00.01", parts[0]);
        Assert.Equal("00.00.00.00.00.00.00.10_01.00.00.00.00.00.00.00", parts[1]);
        Assert.Equal("0.5ms!8.0ms!40.0ms!0.0ms!0.0ms!0.0ms!0.0ms!0.0ms!", parts[2]);
    }

    [Fact]
    public void CycleTimeIsCodedInTheRangeItFallsIn()
    {
        Assert.Equal("00000101", ClassHelper.GetCycleTimeData("0.5"));
        // The 0.4 ms range reaches 31.6 ms: 30.4 ms is count 60 there.
        Assert.Equal("01111100", ClassHelper.GetCycleTimeData("30.4"));
        Assert.Equal("10000101", ClassHelper.GetCycleTimeData("40.0"));
        // Between the 0.1 ms and the 0.4 ms range nothing is coded.
        Assert.Equal(string.Empty, ClassHelper.GetCycleTimeData("6.35"));
    }
}
