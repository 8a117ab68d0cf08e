using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class NetworkTests : GameTest
{
    [Fact]
    public void RepliesArrivingTogetherAllReachTheirRequests()
    {
        Begin();
        WaitFor(() => ConnectionManager.Instance.IsConnected);

        TCPRequest[] requests = Enumerable.Range(0, 5).Select(_ => ConnectionManager.Instance.Send("GET_CURRENT_UPDATE_PHASE")).ToArray();
        TCPRequest version = ConnectionManager.Instance.Send("GETVERSIONANDROID");
        WaitFor(() => version.isDone && requests.All(r => r.isDone));

        Assert.All(requests, r => Assert.Equal(1L, (long)r.JArrayResult[0]));
        Assert.Equal(1, (int)version.JObjResult["Major"]);
    }

    [Fact]
    public void AfterTheServerClosesTheConnectionTheNextRequestIsAnswered()
    {
        StartGame();
        server.Stop();
        server.Start();
        EngineHost.Execute("wait 2");
        TCPRequest phase = ConnectionManager.Instance.Send("GET_CURRENT_UPDATE_PHASE");
        WaitFor(() => phase.isDone, 5f);
        Assert.Equal(1L, (long)phase.JArrayResult[0]);
    }
}
