/*
 * Holds per-receive state: the socket being read and a 32768-byte buffer that each BeginReceive
 * fills.
 */
using System.Net.Sockets;
using System.Text;

public class StateObject
{
	public Socket workSocket;

	public const int BufferSize = 32768;

	public byte[] buffer = new byte[BufferSize];

	public StringBuilder sb = new StringBuilder();
}
