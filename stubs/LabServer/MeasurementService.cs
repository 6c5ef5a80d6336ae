// Stand-in for the lab's measurement service, which drives the real circuit board: it listens on
// 127.0.0.1:8001, reads one request a connection and answers with what Circuit1 would measure.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace LabServer;

public sealed class MeasurementService : IDisposable
{
    readonly TcpListener listener;

    public MeasurementService(int port = 8001)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public static void Main()
    {
        using MeasurementService service = new MeasurementService();
        Console.WriteLine("Measurement service stand-in on 127.0.0.1:8001; Ctrl+C stops it.");
        Thread.Sleep(Timeout.Infinite);
    }

    void Serve()
    {
        try
        {
            while (true)
            {
                using TcpClient client = listener.AcceptTcpClient();
                NetworkStream stream = client.GetStream();
                byte[] buffer = new byte[256];
                string request = Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
                byte[] reply = Encoding.ASCII.GetBytes(Answer(request));
                stream.Write(reply, 0, reply.Length);
            }
        }
        catch (Exception e) when (e is SocketException || e is InvalidOperationException) { } // the listener was stopped
    }

    /// <summary>
    /// "id=1;Circuit=Circuit1" is acknowledged; with R1..R3 in ohms or short forms such as 2.2k it
    /// answers the divider's output "Vo=1.875", 0 ohms standing for a pulled resistor.
    /// </summary>
    public static string Answer(string request)
    {
        Dictionary<string, string> fields = request.Split(';').Select(f => f.Split('='))
            .Where(kv => kv.Length == 2).ToDictionary(kv => kv[0].Trim(), kv => kv[1].Trim());
        if (!fields.TryGetValue("Circuit", out string circuit) || circuit != "Circuit1") return "Err: unknown circuit";
        if (!fields.ContainsKey("R1")) return "Ok: " + circuit;
        double[] r = new double[3];
        for (int i = 0; i < 3; i++)
        {
            if (!fields.TryGetValue("R" + (i + 1), out string value) || !TryOhms(value, out r[i])) return "Err: bad R" + (i + 1);
        }
        // Vout = 5*Req/(R1+Req) with Req = R2 parallel R3; no R1 leaves the output at 0 V.
        double req = r[1] + r[2] == 0 ? 0 : r[1] * r[2] / (r[1] + r[2]);
        double vout = r[0] == 0 ? 0 : 5 * req / (r[0] + req);
        return "Vo=" + vout.ToString("F3", CultureInfo.InvariantCulture);
    }

    static bool TryOhms(string value, out double ohms)
    {
        bool kilo = value.EndsWith('k');
        bool ok = double.TryParse(kilo ? value[..^1] : value, NumberStyles.Float, CultureInfo.InvariantCulture, out ohms) && ohms >= 0;
        if (kilo) ohms *= 1000;
        return ok;
    }

    public void Dispose() => listener.Stop();
}
