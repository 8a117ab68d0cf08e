/*
 * Tracks one command until its reply arrives. Send subscribes to ArkNet's OnMessageProcessed
 * before transmitting. HandleOnReceivedMessage accepts only the first message with a matching id,
 * unsubscribes, and sorts the reply into a failure or a typed result before setting isDone.
 */
using Newtonsoft.Json.Linq;

public class TCPRequest
{
	private ArkNet requestHandler;

	public int id { get; private set; }

	public string message { get; private set; }

	public bool isDone { get; private set; }

	public JObject JResult { get; private set; }

	public JObject JObjResult { get; private set; }

	public JArray JArrayResult { get; private set; }

	public JValue JValueResult { get; private set; }

	public bool HasFailed { get; private set; }

	public TCPRequest(int inId, string inMessage, ArkNet inRequestHandler)
	{
		id = inId;
		message = inMessage;
		requestHandler = inRequestHandler;
	}

	public void Send()
	{
		requestHandler.OnMessageProcessed += HandleOnReceivedMessage;
		requestHandler.connection.Send(message);
	}

	public void HandleOnReceivedMessage(int inId, string body, JObject inMessage)
	{
		if (inId != id || isDone)
		{
			return;
		}
		JResult = inMessage;
		// Any error key marks the request as failed, and the r field is not read.
		if (JResult["error"] != null)
		{
			HasFailed = true;
			isDone = true;
			requestHandler.OnMessageProcessed -= HandleOnReceivedMessage;
			return;
		}
		requestHandler.OnMessageProcessed -= HandleOnReceivedMessage;
		JToken value;
		JResult.TryGetValue("r", out value);
		// A reply without r succeeds with all three typed results left null.
		if (value == null)
		{
			isDone = true;
			return;
		}
		// Exactly one of JObjResult, JArrayResult or JValueResult is set, matching the token type
		// of r.
		if (value.Type == JTokenType.Object)
		{
			JObjResult = (JObject)value;
		}
		else if (value.Type == JTokenType.Array)
		{
			JArrayResult = (JArray)value;
		}
		else
		{
			JValueResult = (JValue)value;
		}
		isDone = true;
	}
}
