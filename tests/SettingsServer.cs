using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>The settings server for tests: serves settings.json on a free port of 127.0.0.1 until disposed.</summary>
public static class SettingsServer
{
	/// <summary>Serves the settings; the machine then counts as reachable, as the server is the test's internet.</summary>
	public static HttpListener Serve(Func<string> settings, out string url)
	{
		EngineHost.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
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

	/// <summary>Steps frames, a few a second of the wall clock, until the fetcher has its settings (ten seconds at most).</summary>
	public static void AwaitFetch(SettingsFetcher fetcher)
	{
		for (int i = 0; i < 200 && !fetcher.hasFetched; i++)
		{
			Thread.Sleep(50);
			EngineHost.Step();
		}
	}
}
