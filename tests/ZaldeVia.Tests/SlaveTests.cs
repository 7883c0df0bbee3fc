using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;
using ZaldeVia.Common;
using ZaldeVia.Models;

/// <summary>
/// The slave on a port: its identity, the index frames of the pin page and index replies.
/// </summary>
public class SlaveTests
{
    [Fact]
    public void SlaveIdentityIsReadFromItsOffsets()
    {
        byte[] content = new byte[513];
        content[0] = 0x01;
        void Put(int frameOffset, string text) => Encoding.ASCII.GetBytes(text).CopyTo(content, frameOffset - 6);
        Put(23, "Acme");
        Put(151, "8 inputs");
        Put(215, "IOL-DI8");
        Put(279, "DI8");
        Put(343, "SN0001");
        Put(487, "line 3");

        SlaveInfomation slave = ClassHelper.GetDisplayModel<SlaveInfomation>(Frames.Reply(0x01, 0xAB03, content));

        Assert.Equal("01", slave.SlaveState);
        Assert.Equal("Acme", slave.VendorName.TrimEnd('\0'));
        Assert.Equal("8 inputs", slave.ProductText.TrimEnd('\0'));
        // SlaveInfomationVM matches the product ID this way against ProductPicture.
        Assert.Equal("IOL-DI8", slave.ProductID.Replace("\0", ""));
        Assert.Equal("DI8", slave.ProductName.TrimEnd('\0'));
        Assert.Equal("SN0001", slave.SerialNumber.TrimEnd('\0'));
        Assert.Equal("line 3", slave.AppSpecific.TrimEnd('\0'));
    }

    [Fact]
    public void PinPageIndexFramesAreWhatTheCommandBuilderMakes()
    {
        // GetIndexDisplay's fixed frames: index 65 for ports 0-7, then index 64.
        List<string> frames = Regex.Matches(File.ReadAllText(Frames.Repo("src", "ViewModel", "SlaveInfomationVM.cs")), "TcpHelper.SendMsg\\(\"(68[0-9A-F]+16)\"\\)")
            .Select(m => m.Groups[1].Value).ToList();
        Assert.Equal(16, frames.Count);
        for (int i = 0; i < 16; i++)
        {
            List<string[]> request = new List<string[]> { new[] { i < 8 ? "65" : "64" }, new[] { "0" }, new[] { "0" } };
            Assert.Equal(frames[i], ClassHelper.GetIoLinkCommand("01", "A10" + (i % 8), request), ignoreCase: true);
        }
    }

    [Fact]
    public void IndexReplyGivesItsIndexAsTwoHexDigitsAndItsData()
    {
        SlaveIndexInfomation index = ClassHelper.GetDisplayModel<SlaveIndexInfomation>(Frames.Reply(0x01, 0xA102, 0x0A, 0x00, 0x00, 0x02, 0x80, 0x01));
        Assert.Equal("0A", index.Index);
        Assert.Equal("8001", index.IndexData);
        // 15 data bytes make a length byte of 0x16, which is not the frame's end.
        index = ClassHelper.GetDisplayModel<SlaveIndexInfomation>(Frames.Reply(0x01, 0xA102, new byte[] { 0x0A, 0x00, 0x00, 0x0F }.Concat(new byte[15]).ToArray()));
        Assert.Equal(new string('0', 30), index.IndexData);
    }
}
