// Stand-in for the ad server: a small HTTP server on loopback, reached as a proxy
// (http_proxy=http://127.0.0.1:PORT), that answers as the ad hosts the scripts name
// (banners.example, interstitials.example) from a small ad list of its own, serves a blank
// placeholder PNG for every image and logs the install-check, impression and click pings.
// Run: dotnet run --project stubs/AdServer -- PORT; tests start one in-process on a free port.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

public class AdServer
{
    // The ads: packed (the advertised app), link and interstitial show timeout in minutes.
    private static readonly string[][] Ads =
    {
        new[] { "com.example.rally", "http://store.example/apps/com.example.rally", "30" },
        new[] { "com.example.drift", "http://store.example/apps/com.example.drift", "60" },
    };
    // The cross-promo zone shows ad 0, any other banner zone ad 1; interstitial spot 1 shows ad 0
    // and other spots have none.
    private const string CrossPromoZone = "CROSS_PROMO", InterstitialSpot = "1";

    private static readonly byte[] Png = ReadPng();
    private readonly TcpListener listener;
    // The pings received, a line each: "install check ?query", "impression ...", "click ...",
    // "banner click ...".
    public readonly ConcurrentQueue<string> Log = new ConcurrentQueue<string>();
    public int Port { get; }

    public AdServer(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public static void Main(string[] args)
    {
        AdServer server = new AdServer(int.Parse(args[0]));
        Console.WriteLine("Ad server stand-in on 127.0.0.1:" + server.Port + "; point a run at it with http_proxy=http://127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }

    private static byte[] ReadPng()
    {
        using (Stream s = typeof(AdServer).Assembly.GetManifestResourceStream("blank.png"))
        using (MemoryStream m = new MemoryStream())
        {
            s.CopyTo(m);
            return m.ToArray();
        }
    }

    private void Serve()
    {
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = reader.ReadLine().Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                byte[] body = Answer(new Uri(request[1]));
                string status = body == null ? "404 Not Found" : "200 OK";
                body = body ?? Encoding.ASCII.GetBytes("no such ad");
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }
    }

    private byte[] Answer(Uri uri)
    {
        var q = HttpUtility.ParseQueryString(uri.Query);
        string page = uri.Host + uri.AbsolutePath, text = null;
        if (uri.AbsolutePath.StartsWith("/images/")) return Png;
        if (page == "banners.example/md.request.php")
        {
            int ad = q["s"] == CrossPromoZone ? 0 : 1;
            text = "ad" + ad + "-vg-http://banners.example/click.php?ad=" + ad + "-vg-http://banners.example/images/" + ad + ".png";
        }
        else if (page == "banners.example/click.php" && q["givelink"] == "1")
        {
            Note("banner click " + uri.Query);
            text = Ads[int.Parse(q["ad"])][1];
        }
        else if (page == "interstitials.example/loadbanner.php")
        {
            string ping = q["installcheck"] == "1" ? "install check" : q["impressieok"] == "1" ? "impression" : q["clicked"] == "1" ? "click" : null;
            if (ping != null)
            {
                Note(ping + " " + uri.Query);
                text = "ok";
            }
            else if (q["spotid"] != InterstitialSpot) text = "<banner><packed>zero</packed></banner>";
            else text = "<banner><packed>" + Ads[0][0] + "</packed><image>http://interstitials.example/images/0.png</image><spotid>" + InterstitialSpot
                + "</spotid><adid>0</adid><link>" + Ads[0][1] + "</link><showtimeout>" + Ads[0][2] + "</showtimeout></banner>";
        }
        return text == null ? null : Encoding.UTF8.GetBytes(text);
    }

    private void Note(string line)
    {
        Log.Enqueue(line);
        Console.WriteLine("AdServer: " + line);
    }
}
