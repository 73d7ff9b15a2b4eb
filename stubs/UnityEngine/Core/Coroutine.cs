// Stand-in for Unity's Coroutine: a running IEnumerator, stepped once a frame after Update until it ends.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		static readonly List<Coroutine> running = new List<Coroutine>();

		readonly MonoBehaviour owner;
		readonly string methodName;
		readonly bool isInvoke;
		readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
		float resumeTime;
		Coroutine awaited;
		int steppedFrame;
		bool done;

		Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName, bool isInvoke)
		{
			this.owner = owner;
			this.methodName = methodName;
			this.isInvoke = isInvoke;
			routines.Push(routine);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName, bool isInvoke)
		{
			Coroutine coroutine = new Coroutine(owner, routine, methodName, isInvoke);
			running.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		internal static void Stop(MonoBehaviour owner, string methodName, bool isInvoke)
		{
			foreach (Coroutine c in running)
			{
				if (c.owner == owner && c.methodName == methodName && c.isInvoke == isInvoke)
					c.done = true;
			}
			running.RemoveAll(c => c.done);
		}

		// A wait may end 0.1 ms early, so that float rounding does not cost a frame.
		internal static void StepAll()
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (!c.owner)
					c.done = true;
				else if (!c.done && c.steppedFrame != Time.frames && Time.time >= c.resumeTime - 0.0001f && (c.awaited == null || c.awaited.done))
					c.Step();
			}
			running.RemoveAll(c => c.done);
		}

		internal static void Clear()
		{
			running.Clear();
		}

		// Runs the routine to its next yield; a yielded IEnumerator runs nested, WaitForSeconds and Coroutine wait.
		void Step()
		{
			steppedFrame = Time.frames;
			awaited = null;
			while (routines.Count > 0)
			{
				IEnumerator top = routines.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					break;
				}
				if (!more)
				{
					routines.Pop();
					continue;
				}
				if (top.Current is IEnumerator)
				{
					routines.Push((IEnumerator)top.Current);
					continue;
				}
				WaitForSeconds wait = top.Current as WaitForSeconds;
				if (wait != null)
					resumeTime = Time.time + wait.seconds;
				awaited = top.Current as Coroutine;
				return;
			}
			done = true;
		}
	}
}
