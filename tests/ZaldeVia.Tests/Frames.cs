using System;
using System.IO;
using System.Linq;

/// <summary>
/// Test data: master-station frames as protocol.md describes them, and the repository's files.
/// </summary>
static class Frames
{
    /// <summary>68, length (3 + content) low byte first, c, type low byte first, content, checksum, 16.</summary>
    public static byte[] Reply(byte c, ushort type, params byte[] content)
    {
        byte[] body = new byte[] { c, (byte)type, (byte)(type >> 8) }.Concat(content).ToArray();
        int length = 3 + content.Length;
        return new byte[] { 0x68, (byte)length, (byte)(length >> 8) }.Concat(body)
            .Concat(new[] { (byte)body.Sum(b => b), (byte)0x16 }).ToArray();
    }

    public static string Hex(byte[] bytes) => BitConverter.ToString(bytes).Replace("-", "");

    public static string Repo(params string[] path)
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "src", "ZaldeVia.csproj"))) dir = Path.GetDirectoryName(dir);
        return Path.Combine(new[] { dir }.Concat(path).ToArray());
    }
}
