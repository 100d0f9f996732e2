// A settings server on this machine's loopback for the tuning download test; it answers every GET
// with the JSON it was given.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class TuningServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public readonly string Address;

	public TuningServer(string json)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Address = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Address);
		listener.Start();
		byte[] body = Encoding.UTF8.GetBytes(json);
		Task.Run(async () =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		});
	}

	public void Dispose() { listener.Stop(); }
}
