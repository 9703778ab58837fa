// SMTP server stand-in: accepts mail on 127.0.0.1 and writes each message as a .eml file into a pickup folder
// (Mono's SmtpClient ignores deliveryMethod="SpecifiedPickupDirectory" and always sends over the network).
using System.Net;
using System.Net.Sockets;
using System.Text;

if (args.Length != 2)
{
    Console.Error.WriteLine("usage: SmtpPickup <port> <pickupFolder>");
    return 2;
}
int port = int.Parse(args[0]);
string folder = Path.GetFullPath(args[1]);
Directory.CreateDirectory(folder);
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SmtpPickup listening on 127.0.0.1:{port}, writing to {folder}");
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => Serve(client));
}

void Serve(TcpClient client)
{
    using (client)
    using (var stream = client.GetStream())
    using (var reader = new StreamReader(stream, Encoding.ASCII))
    using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
    {
        writer.WriteLine("220 localhost SMTP stand-in");
        // The envelope goes first in the file as X-Sender and X-Receiver lines, as a pickup folder keeps it.
        var envelope = new StringBuilder();
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            string verb = line.Split(' ')[0].ToUpperInvariant();
            switch (verb)
            {
                case "EHLO":
                    writer.WriteLine("250-localhost");
                    writer.WriteLine("250-AUTH LOGIN");
                    writer.WriteLine("250 OK");
                    break;
                case "AUTH":
                    // Any credentials are accepted: LOGIN's two prompts, as Mono's SmtpClient sends them.
                    writer.WriteLine("334 VXNlcm5hbWU6");
                    reader.ReadLine();
                    writer.WriteLine("334 UGFzc3dvcmQ6");
                    reader.ReadLine();
                    writer.WriteLine("235 Authenticated");
                    break;
                case "DATA":
                    writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                    var message = new StringBuilder(envelope.ToString());
                    while ((line = reader.ReadLine()) != null && line != ".")
                        message.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                    File.WriteAllText(Path.Combine(folder, Guid.NewGuid() + ".eml"), message.ToString());
                    writer.WriteLine("250 OK");
                    break;
                case "MAIL":
                case "RCPT":
                    if (verb == "MAIL") envelope.Clear();
                    int colon = line.IndexOf(':');
                    envelope.Append(verb == "MAIL" ? "X-Sender: " : "X-Receiver: ").Append(line.Substring(colon + 1).Trim().Trim('<', '>')).Append("\r\n");
                    writer.WriteLine("250 OK");
                    break;
                case "QUIT":
                    writer.WriteLine("221 Bye");
                    return;
                default:
                    // HELO, RSET, NOOP.
                    writer.WriteLine("250 OK");
                    break;
            }
        }
    }
}
