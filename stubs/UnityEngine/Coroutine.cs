// Stand-in for Unity's coroutine types: a running routine, and the instructions it can wait on.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		internal int lastFrame;
		internal float resumeTime;
		internal Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready
		{
			get { return lastFrame != Host.frame && (waitFor == null || waitFor.done) && Time.time >= resumeTime; }
		}

		internal void Step()
		{
			lastFrame = Host.frame;
			waitFor = null;
			resumeTime = 0f;
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				// An exception ends the routine, as in Unity, but its text goes straight to the
				// host's output instead of Unity's error log.
				Host.Write(e.ToString());
				more = false;
			}
			if (!more)
			{
				done = true;
				foreach (Coroutine waiting in Host.coroutines.ToArray())
				{
					if (waiting.waitFor == this && !waiting.done && !waiting.owner.destroyed && waiting.owner.gameObject.activeInHierarchy)
					{
						waiting.Step();
					}
				}
				return;
			}
			object current = routine.Current;
			if (current is WaitForSeconds)
			{
				resumeTime = Time.time + ((WaitForSeconds)current).seconds;
			}
			else if (current is Coroutine)
			{
				waitFor = (Coroutine)current;
			}
			else if (current is IEnumerator)
			{
				waitFor = owner.StartCoroutine((IEnumerator)current);
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
