// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	/// <summary>An operation that finishes later; a coroutine that yields it waits until isDone.</summary>
	public class AsyncOperation : YieldInstruction
	{
		float doneProgress;
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : doneProgress; } internal set { doneProgress = value; } }
		public event Action<AsyncOperation> completed;

		internal void Finish()
		{
			isDone = true;
			completed?.Invoke(this);
		}
	}

	/// <summary>A running coroutine: a stack of nested iterators and what its top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingFor;
		float resumeAt;
		int yieldedFrame;

		internal bool done { get; private set; }

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
			stack.Clear();
			owner.coroutines.Remove(this);
		}

		/// <summary>True when what the coroutine waits for has come.</summary>
		internal bool Ready(bool endOfFrame)
		{
			if (done) return false;
			object w = waitingFor;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= resumeAt;
			if (w is Coroutine c) return c.done;
			if (w is AsyncOperation op) return op.isDone;
			if (w is CustomYieldInstruction y) return !y.keepWaiting;
			return Time.frameCount > yieldedFrame;
		}

		/// <summary>Runs the coroutine on to its next yield.</summary>
		internal void Step()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (done) return;
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) { Stop(); return; }
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested && !(current is CustomYieldInstruction))
				{
					stack.Push(nested);
					continue;
				}
				waitingFor = current;
				yieldedFrame = Time.frameCount;
				if (current is WaitForSeconds wait) resumeAt = Time.time + wait.seconds;
				return;
			}
		}
	}
}
