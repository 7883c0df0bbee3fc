/*
 * Tests F0 firmware packet frames against Frames.Reply, ClassHelper.ReadFile on a large file, and
 * FtpHelper.FileDownload against a local pyftpdlib server started on a free port. The FTP test
 * needs /usr/bin/python3 with pyftpdlib, and the finally block kills the server whatever the
 * asserts do.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZaldeVia.Common;

/// <summary>
/// Slave firmware: the files fetched from the firmware server, read and sent in F0 packets.
/// </summary>
public class FirmwareTests
{
    static string TempFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

    [Fact]
    public void PacketCarriesItsHeaderAndAThousandFileBytes()
    {
        // As SlaveInfomationVM builds it: packet count, 0, packet number, 0, the file bytes as
        // decimal text, the whole reversed before it is handed on.
        byte[] file = Enumerable.Range(0, 1000).Select(i => (byte)(i * 7)).ToArray();
        string[] packet = new[] { "3", "0", "1", "0" }.Concat(file.Select(b => b.ToString())).ToArray();

        // The packet goes in reversed, yet the expected content starts 3, 0, 1, 0 and then has the
        // file bytes in file order.
        string frame = ClassHelper.GetIoLinkCommand("F0", "F000", new List<string[]> { packet.Reverse().ToArray() });

        Assert.Equal(Frames.Hex(Frames.Reply(0xF0, 0xF000, new byte[] { 3, 0, 1, 0 }.Concat(file).ToArray())), frame, ignoreCase: true);
    }

    [Fact]
    public void PacketCountAbove255TakesBothHeaderBytes()
    {
        string[] packet = { "300", "0", "5", "0", "255" };
        string frame = ClassHelper.GetIoLinkCommand("F0", "F000", new List<string[]> { packet.Reverse().ToArray() });
        // 300 is 0x012C, so the count fills both header bytes, low first, as 2C 01; packet number
        // 5 gives 05 00, and the text 255 becomes FF.
        Assert.Equal(Frames.Hex(Frames.Reply(0xF0, 0xF000, 0x2C, 0x01, 0x05, 0x00, 0xFF)), frame, ignoreCase: true);
    }

    [Fact]
    public void FileIsReadToItsLength()
    {
        byte[] rom = new byte[200000];
        // The fixed seed gives the same 200000 bytes on every run.
        new Random(1).NextBytes(rom);
        string path = Path.Combine(TempFolder(), "slave.rom");
        File.WriteAllBytes(path, rom);

        Assert.Equal(rom, ClassHelper.ReadFile(new FileInfo(path)));
    }

    [Fact]
    public async Task ProductFolderIsMirroredFromTheServerAndAMissingOneIsReported()
    {
        string root = TempFolder();
        string product = Directory.CreateDirectory(Path.Combine(root, "FirwmareEncryption", "_IOL-DI8")).FullName;
        File.WriteAllBytes(Path.Combine(product, "v2.rom"), new byte[] { 1, 2, 3 });
        // Listening on port 0 lets the system pick a free port, which is read and then released
        // for the FTP server.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using Process server = Process.Start("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {port} -d {root}");
        try
        {
            // Waits at most 100 × 100 ms, ten seconds, for the server to accept connections; if it
            // never does, the downloads below fail instead.
            for (int i = 0; i < 100 && !Listening(port); i++) Thread.Sleep(100);
            // FileDownload is given only a local folder and a server path, so the server's address
            // is stored under the FtpServer setting first.
            ClassHelper.SaveDatatoConfig($"ftp://127.0.0.1:{port}", "FtpServer");
            string local = TempFolder();

            Assert.Equal(1, await FtpHelper.FileDownload(local, "FirwmareEncryption/_IOL-DI8"));
            // The server's path is kept below the local folder; the slave page looks for .rom files
            // in its subfolders too.
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Directory.GetFiles(local, "*.rom", SearchOption.AllDirectories).Single()));
            // 1 means the product folder was copied; 2 is the result for _IOL-DO8, which the
            // server never had.
            Assert.Equal(2, await FtpHelper.FileDownload(TempFolder(), "FirwmareEncryption/_IOL-DO8"));
        }
        finally
        {
            server.Kill();
        }
    }

    /// <summary>
    /// True once a TCP connection to the port succeeds; using closes that connection at once.
    /// </summary>
    static bool Listening(int port)
    {
        try
        {
            using TcpClient client = new TcpClient("127.0.0.1", port);
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }
}
