using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>The settings server for tests: serves settings.json on a free port of 127.0.0.1 until disposed.</summary>
public static class SettingsServer
{
	public static HttpListener Serve(Func<string> settings, out string url)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		url = "http://127.0.0.1:" + port + "/settings.json";
		Task.Run(() =>
		{
			while (server.IsListening)
			{
				try
				{
					HttpListenerContext context = server.GetContext();
					byte[] body = Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath == "/settings.json" ? settings() : "");
					context.Response.StatusCode = body.Length > 0 ? 200 : 404;
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
				catch (Exception)
				{
				}
			}
		});
		return server;
	}
}
