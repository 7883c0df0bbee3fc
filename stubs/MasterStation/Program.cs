// Stand-in for the IO-Link master station that ZaldeVia configures over TCP; it is not the
// device. It listens on port 12345, takes one client at a time and answers each request frame
// with one reply frame (68, length, function, type, content, checksum, 16), keeping the station's
// state in MasterStation.json beside it: writes change that file, and the bytes of a firmware
// transfer are written to received.rom beside it once the last packet is in.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

// Each request is read as a three-byte head whose 16-bit length, low byte first, gives the bytes
// that follow before the checksum and end byte. Answer then chooses a reply by function byte: F0
// collects firmware packets, 05 applies a write and saves the settings file at once, and any other
// function is answered as a read of its type. Firmware bytes collected so far are kept across
// clients, because they live outside the accept loop.
string folder = AppContext.BaseDirectory;
string settingsPath = Path.Combine(folder, "MasterStation.json");
JsonSerializerOptions json = new JsonSerializerOptions { WriteIndented = true };
Station station = JsonSerializer.Deserialize<Station>(File.ReadAllText(settingsPath))!;
List<byte> firmware = new List<byte>();

IPAddress address = args.Length > 0 ? IPAddress.Parse(args[0]) : IPAddress.Any;
TcpListener listener = new TcpListener(address, 12345);
listener.Start();
Console.WriteLine($"Master station stand-in on {address}:12345, settings in {settingsPath}");
while (true)
{
    using TcpClient client = listener.AcceptTcpClient();
    Console.WriteLine($"Client {client.Client.RemoteEndPoint}");
    NetworkStream stream = client.GetStream();
    try
    {
        while (true)
        {
            byte[] head = new byte[3];
            stream.ReadExactly(head);
            byte[] request = new byte[3 + (head[1] | head[2] << 8) + 2];
            head.CopyTo(request, 0);
            stream.ReadExactly(request, 3, request.Length - 3);
            Console.WriteLine("<- " + Convert.ToHexString(request));
            byte[] reply = Answer(request);
            Console.WriteLine("-> " + Convert.ToHexString(reply));
            stream.Write(reply);
        }
    }
    catch (Exception e) when (e is IOException || e is EndOfStreamException)
    {
        Console.WriteLine("Client gone");
    }
}

byte[] Answer(byte[] request)
{
    byte function = request[3];
    int type = request[4] | request[5] << 8;
    byte[] content = request[6..^2];
    if (function == 0xF0)
    {
        // Packet count, 00, packet number, 00 (each a 16-bit number, low byte first), file bytes.
        int count = content[0] | content[1] << 8, number = content[2] | content[3] << 8;
        if (number == 0) firmware.Clear();
        firmware.AddRange(content[4..]);
        if (number == count - 1)
        {
            File.WriteAllBytes(Path.Combine(folder, "received.rom"), firmware.ToArray());
            Console.WriteLine($"Firmware of {firmware.Count} bytes written to received.rom");
        }
        return Frame(function, type, []);
    }
    if (function == 0x05)
    {
        Write(type, content);
        File.WriteAllText(settingsPath, JsonSerializer.Serialize(station, json));
        return Frame(function, type, []);
    }
    return Frame(function, type, Read(type, content));
}

byte[] Read(int type, byte[] content)
{
    switch (type)
    {
        case 0x0001: return Encoding.ASCII.GetBytes(station.OrderNumber);
        case 0x0002: return Encoding.ASCII.GetBytes(station.HardwareRevision);
        case 0x0003: return Encoding.ASCII.GetBytes(station.FirmwareRevision);
        case 0x0011: return new[] { station.IP, station.SubnetMask, station.Gateway }.SelectMany(a => IPAddress.Parse(a).GetAddressBytes().Reverse()).ToArray();
        case 0x0010: return Convert.FromHexString(station.Mac.Replace("-", ""));
        case 0x0100: return Convert.FromHexString(station.PinBlock);
    }
    if (type >> 8 != 0xAB && type >> 8 != 0xA1) return [];
    Slave? slave = station.Ports[type & 0xFF];
    if (type >> 8 == 0xAB)
    {
        // Slave state, then the identity texts at their offsets, zero padded (00: no slave).
        byte[] identity = new byte[513];
        if (slave == null) return identity;
        identity[0] = (byte)slave.State;
        void Put(int offset, int length, string text) => Encoding.ASCII.GetBytes(text).Take(length).ToArray().CopyTo(identity, offset - 6);
        Put(23, 64, slave.VendorName);
        Put(87, 64, slave.VendorText);
        Put(151, 64, slave.ProductText);
        Put(215, 64, slave.ProductID);
        Put(279, 64, slave.ProductName);
        Put(343, 16, slave.SerialNumber);
        Put(359, 64, slave.HardwareRevision);
        Put(423, 64, slave.FirmwareRevision);
        Put(487, 32, slave.ApplicationTag);
        return identity;
    }
    if (slave == null) return [];
    // Index, subindex, data length (high byte first), data.
    byte[] data = Convert.FromHexString(slave.Indexes.GetValueOrDefault($"{content[0]}.{content[1]}", ""));
    return new byte[] { content[0], content[1], (byte)(data.Length >> 8), (byte)data.Length }.Concat(data).ToArray();
}

void Write(int type, byte[] content)
{
    switch (type)
    {
        case 0x0011:
            string Address(int at) => new IPAddress(content[at..(at + 4)].Reverse().ToArray()).ToString();
            (station.IP, station.SubnetMask, station.Gateway) = (Address(0), Address(4), Address(8));
            return;
        case 0x0010:
            station.Mac = BitConverter.ToString(content);
            return;
        case 0x0100:
            byte[] block = Convert.FromHexString(station.PinBlock);
            content.Take(block.Length).ToArray().CopyTo(block, 0);
            station.PinBlock = Convert.ToHexString(block);
            return;
    }
    if (type >> 8 == 0xA1 && station.Ports[type & 0xFF] is Slave slave)
    {
        // Index, subindex, 00, data length, data.
        slave.Indexes[$"{content[0]}.{content[1]}"] = Convert.ToHexString(content, 4, content[3]);
    }
}

static byte[] Frame(byte function, int type, byte[] content)
{
    int length = 3 + content.Length;
    byte[] body = new byte[] { function, (byte)type, (byte)(type >> 8) }.Concat(content).ToArray();
    return new byte[] { 0x68, (byte)length, (byte)(length >> 8) }.Concat(body).Append((byte)body.Sum(b => b)).Append((byte)0x16).ToArray();
}

class Station
{
    public string OrderNumber { get; set; } = "";
    public string HardwareRevision { get; set; } = "";
    public string FirmwareRevision { get; set; } = "";
    public string IP { get; set; } = "";
    public string SubnetMask { get; set; } = "";
    public string Gateway { get; set; } = "";
    public string Mac { get; set; } = "";
    /// <summary>The 224-byte 0100 block as hex: functions, safe states, cycle times.</summary>
    public string PinBlock { get; set; } = "";
    public Slave?[] Ports { get; set; } = new Slave?[8];
}

class Slave
{
    public int State { get; set; }
    public string VendorName { get; set; } = "";
    public string VendorText { get; set; } = "";
    public string ProductText { get; set; } = "";
    public string ProductID { get; set; } = "";
    public string ProductName { get; set; } = "";
    public string SerialNumber { get; set; } = "";
    public string HardwareRevision { get; set; } = "";
    public string FirmwareRevision { get; set; } = "";
    public string ApplicationTag { get; set; } = "";
    /// <summary>Index data as hex, by "index.subindex" in decimal.</summary>
    public Dictionary<string, string> Indexes { get; set; } = new Dictionary<string, string>();
}
