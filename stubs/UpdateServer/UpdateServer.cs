// Stand-in for the update server that versionChecker reads. It answers any GET with a page that
// holds "ddv" and the version given on its command line. The program reaches it as an HTTP proxy:
//   mono UpdateServer.exe <4-digit version> [port, 8080]
//   http_proxy=http://127.0.0.1:8080 <start the program>
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace UpdateServer
{
    public static class UpdateServer
    {
        private static void Main(string[] args)
        {
            byte[] page = Encoding.ASCII.GetBytes("<html><body>ddv" + args[0] + "</body></html>");
            TcpListener listener = new TcpListener(IPAddress.Loopback, args.Length > 1 ? int.Parse(args[1]) : 8080);
            listener.Start();
            Console.WriteLine("Update server stand-in on " + listener.LocalEndpoint + ", newest version " + args[0]);
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    Console.WriteLine(reader.ReadLine());
                    // The request's headers end at the first empty line.
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: text/html\r\nContent-Length: " + page.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(page, 0, page.Length);
                }
            }
        }
    }
}
