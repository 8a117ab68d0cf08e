using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;

[RequireComponent(typeof(ArkNetTaskQueue))]
public class ArkNet : MonoBehaviour
{
    public delegate void MessageDoneCallback(int id, string body, JObject message);

    public delegate void TimeOutCallback();

    public int currentMessageId = 0;
    private const string noConnectionErrorMessage = "{\"error\":\"Tried to send message without established connection.\"}";

    public TCPConnection connection;

    public event MessageDoneCallback OnMessageProcessed;

    public event TimeOutCallback OnTimeOutDetected;

    public void Initialize(string ipv4, string ipv6, int port, ArkNetTaskQueue taskqueue)
    {
        // A connection that still reports connected is kept. Otherwise a new one is created, and
        // it starts connecting in its constructor.
        if (connection == null || !connection.IsConnected)
        {
            connection = new TCPConnection(ipv4, ipv6, port, taskqueue);
        }

        // Removing before adding keeps exactly one subscription when Initialize runs again on the
        // same connection. Removing an absent handler does nothing.
        connection.OnMessageReceived -= HandleOnReceivedMessage;
        connection.OnTimeOut -= HandleOnTimeOut;
        connection.OnMessageReceived += HandleOnReceivedMessage;
        connection.OnTimeOut += HandleOnTimeOut;
    }

    public TCPRequest Send(string command, JArray parameters = null)
    {
        int message_id = RequestNewMessageID();

        try
        {
            JObject jobj_to_sender = new JObject();
            jobj_to_sender.Add("C", command);
            jobj_to_sender.Add("I", message_id);

            if (parameters != null)
                jobj_to_sender.Add("P", parameters);

            TCPRequest t = new TCPRequest(message_id, jobj_to_sender.ToString(Formatting.None), this);

            // Reading IsConnected on a dead connection also fires its OnTimeOut. The request is
            // then finished locally with the error JSON, so it reports HasFailed without ever
            // subscribing.
            if (connection == null || !connection.IsConnected)
            {
                t.HandleOnReceivedMessage(message_id, noConnectionErrorMessage, JObject.Parse(noConnectionErrorMessage));
                return t;
            }

            t.Send();
            return t;
        }
        catch (Exception e)
        {
            HandleOnTimeOut();
            Debug.LogError("Invalid Json format before sending message: " + e);
        }

        return null;
    }

    private void HandleOnTimeOut()
    {
        // invoke detection only if there are subscribers listening!
        if (OnTimeOutDetected != null)
            OnTimeOutDetected();
    }

    private void HandleOnReceivedMessage(string body)
    {
        try
        {
            JObject message = JObject.Parse(body);

            int message_id = (int)message["I"];

            // invoke detection only if there are subscribers listening!
            if (OnMessageProcessed != null)
                OnMessageProcessed(message_id, body, message);
        }
        catch (Exception e)
        {
            Debug.LogError("Error parsing message from server|message: " + body + "|" + e);
        }
    }

    /// <summary>
    /// Ids run from 1 to 99 and then 0: after 99 the counter becomes 100, is reset, and 0 is
    /// returned.
    /// </summary>
    private int RequestNewMessageID()
    {
        currentMessageId++;

        if (currentMessageId == 100)
            currentMessageId = 0;

        return currentMessageId;
    }

    private void OnDestroy()
    {
        try
        {
            connection.OnMessageReceived -= HandleOnReceivedMessage;
            connection.OnTimeOut -= HandleOnTimeOut;
        } catch { Debug.LogError("Error OnDestroy ArkNet"); }
    }
}
