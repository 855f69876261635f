// Replacement for the cross-promotion server: serves one folder's files over HTTP on a loopback
// port, the request's path mapped to a file under the folder, 404 for a missing one. It answers
// requests in proxy form too (GET http://host/path), so http_proxy can point the game's URLs here.
// Usage: CrossPromoServer FOLDER PORT
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class CrossPromoServer
{
    private readonly string root;
    private readonly TcpListener listener;

    public CrossPromoServer(string root, int port)
    {
        this.root = Path.GetFullPath(root);
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(Serve);
    }

    public int Port
    {
        get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
    }

    public void Stop()
    {
        listener.Stop();
    }

    private async Task Serve()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await listener.AcceptTcpClientAsync();
            }
            catch (Exception)
            {
                return;
            }
            _ = Task.Run(() => Answer(client));
        }
    }

    private void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            string target = request.Length > 1 ? request[1] : "/";
            string path = target.StartsWith("/") ? target.Split('?')[0] : new Uri(target).AbsolutePath;
            string file = Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/'));
            bool found = File.Exists(file);
            byte[] body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("Not Found");
            string status = found ? "200 OK" : "404 Not Found";
            Console.WriteLine("CrossPromoServer: GET " + path + " " + status);
            stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
            stream.Write(body);
        }
    }

    public static void Main(string[] args)
    {
        CrossPromoServer server = new CrossPromoServer(args[0], int.Parse(args[1]));
        Console.WriteLine("CrossPromoServer: serving " + server.root + " on 127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }
}
