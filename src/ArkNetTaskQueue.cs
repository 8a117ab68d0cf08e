/*
 * Hands work from socket threads to Unity's main thread. ScheduleTask queues an action and a
 * connection state under a lock, and Update runs at most one of each per frame, passing the state
 * to OnReceiveState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArkNetTaskQueue : MonoBehaviour
{
	public delegate void ArknetReceiveState(ArkNetConnectionState state);

	[SerializeField]
	private int maximumQueue = 64;

	private Queue<ArkNetConnectionState> stateQueue = new Queue<ArkNetConnectionState>();

	private Queue<Action> actionQueue = new Queue<Action>();

	private readonly object _queueLock = new object();

	public ArknetReceiveState OnReceiveState;

	private void Update()
	{
		lock (_queueLock)
		{
			if (actionQueue.Count > 0)
			{
				actionQueue.Dequeue()();
			}
			if (stateQueue.Count > 0)
			{
				OnReceiveState(stateQueue.Dequeue());
			}
		}
	}

	public void ScheduleTask(Action action, ArkNetConnectionState state)
	{
		lock (_queueLock)
		{
			// Each queue is capped separately at maximumQueue, and once a queue is full new items
			// are dropped.
			if (actionQueue.Count < maximumQueue)
			{
				actionQueue.Enqueue(action);
			}
			if (stateQueue.Count < maximumQueue)
			{
				stateQueue.Enqueue(state);
			}
		}
	}
}
