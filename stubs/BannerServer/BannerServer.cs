// Stand-in for the house-ad server: a plain HTTP server on 127.0.0.1 that serves the files of a
// folder (the slot list ad/16.json and blank images). Pointed at by http_proxy, it answers the
// game's requests for the fixed banner address, whatever host they name.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class BannerServer
{
	/// <summary>Serves the folder on the port (0 for any free one) and returns the port.</summary>
	public static int Serve(string folder, int port)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Task.Run(async () =>
		{
			while(true)
			{
				using TcpClient client = await listener.AcceptTcpClientAsync();
				using NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string[] request = (await reader.ReadLineAsync() ?? string.Empty).Split(' ');
				while(!string.IsNullOrEmpty(await reader.ReadLineAsync()))
				{
				}
				string path = request.Length > 1 ? new Uri(new Uri("http://localhost"), request[1]).AbsolutePath : "/";
				string file = Path.Combine(folder, path.TrimStart('/'));
				byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
				string status = File.Exists(file) ? "200 OK" : "404 Not Found";
				Console.WriteLine(request[0] + " " + path + " " + status);
				await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
				await stream.WriteAsync(body);
			}
		});
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	public static void Main(string[] args)
	{
		string folder = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "www");
		int port = Serve(folder, args.Length > 0 ? int.Parse(args[0]) : 8080);
		Console.WriteLine("Banner server on 127.0.0.1:" + port + " serving " + folder);
		Task.Delay(-1).Wait();
	}
}
