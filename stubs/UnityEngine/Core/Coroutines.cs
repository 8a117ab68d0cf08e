// Stand-in for UnityEngine's yield instructions: Coroutine, WaitForSeconds(Realtime), WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil/WaitWhile, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;        // what the top routine yielded
		internal float resumeAt;     // for WaitForSeconds (scaled time)
		internal int stepFrame;      // frame of the last step
		internal bool done;
		internal Coroutine() { }
	}

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed partial class WaitForEndOfFrame : YieldInstruction { }
	public sealed partial class WaitForFixedUpdate : YieldInstruction { }

	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed partial class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float end = -1f;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get
			{
				if (end < 0f) end = Time.realtimeSinceStartup + waitTime;
				if (Time.realtimeSinceStartup < end) return true;
				end = -1f;
				return false;
			}
		}
	}

	public sealed partial class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed partial class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	public partial class AsyncOperation : YieldInstruction
	{
		internal Action activate;   // run once when done loading and activation is allowed
		internal float progressField;
		bool doneField;

		public bool allowSceneActivation { get; set; } = true;
		public float progress { get { return progressField; } }
		public bool isDone { get { return doneField; } }
		public int priority { get; set; }
		public event Action<AsyncOperation> completed;

		// Called once a frame by the loop: loads up to 0.9, then activates when allowed.
		internal bool Advance()
		{
			if (doneField) return true;
			if (progressField < 0.9f) { progressField = Math.Min(0.9f, progressField + 0.3f); return false; }
			if (!allowSceneActivation) return false;
			activate?.Invoke();
			progressField = 1f;
			doneField = true;
			completed?.Invoke(this);
			return true;
		}
	}
}
