/*
 * Keeps a raw TCP socket to the game server and frames text messages as %% plus body plus ##. The
 * constructor tries IPv6 first and falls back once to IPv4 if resolving or connecting fails. Once
 * connected, receives chain from callback to callback on socket threads, and events and most
 * logging are routed through ArkNetTaskQueue to the main thread, each paired with a connection
 * state. A receive or send failure closes the socket and is reported as a timeout.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

public class TCPConnection
{
	public delegate void MessageCallback(string message);

	public delegate void TimeOutCallback();

	private enum IpVersion
	{
		IPv4,
		IPv6
	}

	private const string INITIATOR = "%%";

	private const string TERMINATOR = "##";

	private Socket client;

	private ArkNetTaskQueue taskHandler;

	private int messagesAmount;

	private string serverIPv4;

	private string serverIPv6;

	private int serverPort;

	/// <summary>
	/// Records which attempt is running, so a failed IPv6 connect in ConnectCallback falls back to
	/// IPv4 once, while a failed IPv4 connect reports an error.
	/// </summary>
	private IpVersion ipVersion = IpVersion.IPv6;

	/// <summary>
	/// Holds received text that has not yet reached a ## terminator, carried between receive
	/// callbacks.
	/// </summary>
	public StringBuilder sb = new StringBuilder();

	public bool isListening { get; private set; }

	/// <summary>
	/// True only when a socket exists, receiving has begun and the socket reports connected.
	/// Otherwise the getter raises OnTimeOut synchronously before returning false, so any caller
	/// checking a dead connection also triggers the timeout handlers.
	/// </summary>
	public bool IsConnected
	{
		get
		{
			if (client != null && isListening && client.Connected)
			{
				return client.Connected;
			}
			if (this.OnTimeOut != null)
			{
				this.OnTimeOut();
			}
			return false;
		}
	}

	public event MessageCallback OnMessageReceived;

	public event TimeOutCallback OnTimeOut;

	public TCPConnection(string ipv4, string ipv6, int port, ArkNetTaskQueue inTaskHandler)
	{
		serverIPv4 = ipv4;
		serverIPv6 = ipv6;
		serverPort = port;
		taskHandler = inTaskHandler;
		StartConnect(ipv6, AddressFamily.InterNetworkV6);
	}

	/// <summary>
	/// Finds a local address by connecting a datagram socket, trying IPv6 and then IPv4, and
	/// reading its local endpoint. If both fail it returns localhost.
	/// </summary>
	public static string LocalIPAddress()
	{
		try
		{
			using Socket socket = new Socket(AddressFamily.InterNetworkV6, SocketType.Dgram, 0);
			socket.Connect("::1/128", 65530);
			IPEndPoint endPoint = socket.LocalEndPoint as IPEndPoint;
			return endPoint.Address.ToString();
		}
		catch (Exception)
		{
			Debug.Log("IPv6 failed!");
			try
			{
				using Socket socket2 = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, 0);
				socket2.Connect("10.0.2.4", 65530);
				return (socket2.LocalEndPoint as IPEndPoint).Address.ToString();
			}
			catch (Exception)
			{
				return "localhost";
			}
		}
	}

	public static AddressFamily GetAddressFamily(string ip)
	{
		try
		{
			IPHostEntry hostEntry = Dns.GetHostEntry(ip);
			// Takes the last resolved address; a failed lookup defaults to IPv4.
			IPAddress address = hostEntry.AddressList[hostEntry.AddressList.Length - 1];
			Debug.Log("Found available Fam: " + address);
			return address.AddressFamily;
		}
		catch (Exception)
		{
			return AddressFamily.InterNetwork;
		}
	}

	private void StartConnect(string ip, AddressFamily addressFamily)
	{
		StateObject state = new StateObject();
		try
		{
			// localhost is replaced with the machine's own address before resolving.
			if (ip == "localhost")
			{
				ip = LocalIPAddress();
				taskHandler.ScheduleTask(delegate
				{
					Debug.Log("Local ip detected was: " + ip);
				}, ArkNetConnectionState.Connecting);
			}
			IPHostEntry hostEntry = Dns.GetHostEntry(ip);
			IPAddress iPAddress = hostEntry.AddressList[0];
			taskHandler.ScheduleTask(delegate
			{
				Debug.LogWarning("Connecting to: " + iPAddress + " | " + serverPort + " | AddressFamily: " + addressFamily);
			}, ArkNetConnectionState.Connecting);
			IPEndPoint remoteEP = new IPEndPoint(iPAddress, serverPort);
			client = new Socket(addressFamily, SocketType.Stream, ProtocolType.Tcp);
			// BeginConnect returns at once, and the outcome arrives in ConnectCallback on another
			// thread.
			client.BeginConnect(remoteEP, ConnectCallback, client);
		}
		catch (Exception ex)
		{
			// Resolution or socket errors fall back from IPv6 to the stored IPv4 address. A
			// failing IPv4 attempt queues the Error state.
			if (addressFamily == AddressFamily.InterNetworkV6)
			{
				ipVersion = IpVersion.IPv4;
				StartConnect(serverIPv4, AddressFamily.InterNetwork);
			}
			else
			{
				taskHandler.ScheduleTask(delegate
				{
					Debug.LogError("Connection Error: " + ex.Message);
				}, ArkNetConnectionState.Error);
			}
		}
	}

	private void ConnectCallback(IAsyncResult ar)
	{
		try
		{
			Socket socket = (Socket)ar.AsyncState;
			socket.EndConnect(ar);
			// Timeouts are in milliseconds, so 120000 is two minutes.
			client.ReceiveTimeout = 120000;
			client.SendTimeout = 120000;
			client.SendBufferSize = 1000000;
			taskHandler.ScheduleTask(delegate
			{
				Debug.Log("Connected and Listening...");
			}, ArkNetConnectionState.ConnectedAndListening);
			// isListening becomes true only after the first receive is posted, so IsConnected
			// stays false until then.
			Receive();
			isListening = true;
		}
		catch (Exception e)
		{
			if (ipVersion == IpVersion.IPv6)
			{
				ipVersion = IpVersion.IPv4;
				StartConnect(serverIPv4, AddressFamily.InterNetwork);
			}
			else
			{
				taskHandler.ScheduleTask(delegate
				{
					Debug.LogError("Connection Error: " + e.Message);
				}, ArkNetConnectionState.Error);
			}
		}
	}

	private void Receive()
	{
		try
		{
			StateObject stateObject = new StateObject();
			stateObject.workSocket = client;
			client.BeginReceive(stateObject.buffer, 0, StateObject.BufferSize, SocketFlags.None, ReceiveCallback, stateObject);
		}
		catch (Exception e)
		{
			taskHandler.ScheduleTask(delegate
			{
				Debug.LogError("Connection Error: " + e.Message);
			}, ArkNetConnectionState.Error);
		}
	}

	/// <summary>
	/// Decodes each chunk, appends it to sb, then cuts out every complete frame. Example: with sb
	/// holding %%{a}##%%{b, the first ## is at 5. The frame %%{a}## gives {a} after stripping two
	/// characters from each end. No further ## is found, so %%{b stays in sb for the next chunk.
	/// Each frame is queued separately, so OnMessageReceived sees frames in arrival order on the
	/// main thread.
	/// </summary>
	private void ReceiveCallback(IAsyncResult ar)
	{
		try
		{
			StateObject stateObject = (StateObject)ar.AsyncState;
			Socket socket = stateObject.workSocket;
			int bytesRead = socket.EndReceive(ar);
			lock (sb)
			{
				if (bytesRead > 0)
				{
					string tempString = Encoding.UTF8.GetString(stateObject.buffer, 0, bytesRead);
					string remainingBuilderString = string.Empty;
					sb.Append(tempString);
					tempString = sb.ToString();
					int terminatorIndex = tempString.IndexOf("##");
					bool hasCutFirstFrame = false;
					string beforeTerminator = string.Empty;
					if (terminatorIndex > -1)
					{
						while (terminatorIndex > -1)
						{
							// After the first cut, indexes are relative to the leftover string, so
							// later frames are cut from remainingBuilderString.
							if (hasCutFirstFrame)
							{
								beforeTerminator = remainingBuilderString.Remove(terminatorIndex) + "##";
								remainingBuilderString = remainingBuilderString.Remove(0, terminatorIndex + "##".Length);
							}
							else
							{
								beforeTerminator = tempString.Remove(terminatorIndex) + "##";
								remainingBuilderString = tempString.Remove(0, terminatorIndex + "##".Length);
								hasCutFirstFrame = true;
							}
							terminatorIndex = remainingBuilderString.IndexOf("##");
							string frame = beforeTerminator.Substring("%%".Length, beforeTerminator.Length - ("##".Length + "%%".Length));
							taskHandler.ScheduleTask(delegate
							{
								if (this.OnMessageReceived != null)
								{
									this.OnMessageReceived(frame);
								}
								messagesAmount--;
							}, ArkNetConnectionState.MessageReceive);
						}
						sb = new StringBuilder(remainingBuilderString);
					}
					else
					{
						sb = new StringBuilder(tempString);
					}
					// The same StateObject and buffer are reused for the next read, which starts
					// only after this chunk is fully processed.
					socket.BeginReceive(stateObject.buffer, 0, StateObject.BufferSize, SocketFlags.None, ReceiveCallback, stateObject);
				}
				else
				{
					// The server closed the connection: handled as a lost connection below.
					throw new SocketException((int)SocketError.ConnectionReset);
				}
			}
		}
		catch (Exception e)
		{
			taskHandler.ScheduleTask(delegate
			{
				Debug.LogWarning("Connection Timeout." + e.Message);
				if (this.OnTimeOut != null)
				{
					this.OnTimeOut();
				}
			}, ArkNetConnectionState.TimeOut);
			// Closing the socket makes IsConnected false, and ConnectionManager reconnects when
			// the TimeOut state is dequeued.
			client.Close();
		}
	}

	public void Send(string data)
	{
		try
		{
			// Outgoing messages use the same framing the receiver expects: %% before, ## after,
			// UTF-8 encoded.
			byte[] bytes = Encoding.UTF8.GetBytes("%%" + data + "##");
			client.BeginSend(bytes, 0, bytes.Length, SocketFlags.None, SendCallback, client);
			messagesAmount++;
		}
		catch (Exception e)
		{
			Debug.Log("An error was occured: " + e.Message);
			taskHandler.ScheduleTask(delegate
			{
				Debug.LogWarning("Connection Timeout.");
				if (this.OnTimeOut != null)
				{
					this.OnTimeOut();
				}
			}, ArkNetConnectionState.TimeOut);
			client.Close();
		}
	}

	private void SendCallback(IAsyncResult ar)
	{
		try
		{
			Socket socket = (Socket)ar.AsyncState;
			socket.EndSend(ar);
		}
		catch (Exception e)
		{
			Debug.Log("An error was occured: " + e.Message);
			taskHandler.ScheduleTask(delegate
			{
				Debug.LogWarning("Connection Timeout.");
				if (this.OnTimeOut != null)
				{
					this.OnTimeOut();
				}
			}, ArkNetConnectionState.TimeOut);
			client.Close();
		}
	}

	public void Close()
	{
		try
		{
			client.Shutdown(SocketShutdown.Both);
			client.Close();
		}
		catch (Exception e)
		{
			taskHandler.ScheduleTask(delegate
			{
				Debug.LogError("Connection Error: " + e.Message);
			}, ArkNetConnectionState.Error);
		}
	}
}
