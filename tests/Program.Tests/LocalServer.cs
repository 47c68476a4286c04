using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>A server of the game's (the game server, the asset bundle server) on 127.0.0.1: keeps each request (path, headers,
/// decrypted body) and answers it on its own thread with what the reply gives for its path: a JSON text (sent encrypted, as the
/// game server does), bytes (sent as they are), a status code, or null (never answered: the game has to time out).</summary>
internal sealed class LocalServer : IDisposable
{
	const string Key = "YOUR_KEY_16_CHAR", IV = "YOUR_IV_16_CHARS";
	readonly HttpListener listener = new HttpListener();
	readonly Func<string, object> reply;
	public readonly string url;
	public readonly List<string> paths = new List<string>(), bodies = new List<string>();
	public readonly List<NameValueCollection> headers = new List<NameValueCollection>();

	public LocalServer(Func<string, object> reply, int port = 0)
	{
		this.reply = reply;
		// Port 0 means any free loopback port; the URL ends in a slash because HttpListener only
		// takes prefixes that do.
		url = "http://127.0.0.1:" + (port == 0 ? FreePort() : port) + "/";
		listener.Prefixes.Add(url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public static int FreePort()
	{
		// Binding port 0 makes the system choose a free port, and stopping the probe releases it
		// for the listener.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	// AES-128-CBC with zero padding (in Base64 on the wire), the game server's scheme, written here apart from the game's GameStateXML.
	static byte[] Cipher(byte[] data, bool encrypt)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.Zeros;
			aes.Key = Encoding.UTF8.GetBytes(Key);
			aes.IV = Encoding.UTF8.GetBytes(IV);
			return (encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor()).TransformFinalBlock(data, 0, data.Length);
		}
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			// GetContext throws once Dispose closes the listener, and that ends this thread.
			try { context = listener.GetContext(); } catch (Exception) { return; }
			try
			{
				string body = new StreamReader(context.Request.InputStream).ReadToEnd(), text = "";
				// Zero padding leaves NULs after the last character, so they are trimmed before
				// parsing. An empty body is recorded as "" and never decrypted.
				if (body.Length > 0) JToken.Parse(text = Encoding.UTF8.GetString(Cipher(Convert.FromBase64String(body), false)).TrimEnd('\0'));
				object answer;
				// One lock keeps paths, headers and bodies the same length and in arrival order.
				// The reply is read under it, so a test can change its answer between requests.
				lock (paths)
				{
					paths.Add(context.Request.Url.AbsolutePath);
					headers.Add(context.Request.Headers);
					bodies.Add(text);
					answer = reply(context.Request.Url.AbsolutePath);
				}
				// The response is left open, so the client gets no reply at all.
				if (answer == null) continue;
				if (answer is int) context.Response.StatusCode = (int)answer;
				else
				{
					// Byte arrays go out as they are. Any other answer is cast to string and
					// encrypted, so a value of another type ends in the catch with 400.
					byte[] bytes = answer as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToBase64String(Cipher(Encoding.UTF8.GetBytes((string)answer), true)));
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				}
				context.Response.Close();
			}
			catch (Exception)
			{
				// A request the server can't read (not our cipher, not JSON) is refused.
				try { context.Response.StatusCode = 400; context.Response.Close(); } catch (Exception) { }
			}
		}
	}

	public void Dispose() { listener.Close(); }

	/// <summary>Runs frames, each with a short real pause for the answers that come on other threads, until done; fails after 2000 frames (10 seconds at least).</summary>
	internal static void RunUntil(Func<bool> done)
	{
		for (int i = 0; !done(); i++)
		{
			Assert.True(i < 2000, "timed out");
			EngineLoop.Step();
			Thread.Sleep(5);
		}
	}
}
