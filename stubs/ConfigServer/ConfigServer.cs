// Stand-in for the game's config server, which can't be had here. It listens on 127.0.0.1 (port from the
// first argument, 8099 by default) and answers GET /getLGConfig.php with config.json beside it, also when
// it is reached as an HTTP proxy (the request line then holds the whole URL). Anything else is 404.
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class ConfigServer {
	public static void Main (string[] args) {
		Console.WriteLine ("config server on 127.0.0.1:" + Start (args.Length > 0 ? int.Parse (args [0]) : 8099));
		Thread.Sleep (Timeout.Infinite);
	}

	/// <summary>Starts serving in the background and returns the port (0 picks a free one).</summary>
	public static int Start (int port) {
		TcpListener listener = new TcpListener (IPAddress.Loopback, port);
		listener.Start ();
		new Thread (() => {
			while (true) serve (listener.AcceptTcpClient ());
		}) { IsBackground = true }.Start ();
		return ((IPEndPoint) listener.LocalEndpoint).Port;
	}

	static void serve (TcpClient client) {
		using (client) {
			NetworkStream stream = client.GetStream ();
			StreamReader reader = new StreamReader (stream);
			string[] request = (reader.ReadLine () ?? string.Empty).Split (' ');
			while (!string.IsNullOrEmpty (reader.ReadLine ())) {
			}
			bool found = request.Length > 1 && request [0] == "GET" && new Uri (new Uri ("http://localhost"), request [1]).AbsolutePath == "/getLGConfig.php";
			byte[] body = Encoding.UTF8.GetBytes (found ? File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "config.json")) : "not found");
			stream.Write (Encoding.ASCII.GetBytes ((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
			stream.Write (body);
		}
	}
}
