/*
 * Connection stages, numbered from zero in declared order: Connecting is 0 and Error is 4.
 */
using UnityEngine;

public enum ArkNetConnectionState
{
	Connecting,		// Clean auth attempt, no host/port connection stuff yet
	ConnectedAndListening, // Changes from Connecting after successful host/port connection
	MessageReceive, // Changes from ConnectedAndListening to MessageReceive upon receiving a msg
	TimeOut, 		// Gets set because we timed out while waiting for the server to connection connecting
	Error 			// Gets set because something in an attempt to connect failed
}
