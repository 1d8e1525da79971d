// Stand-in for the parts of Unity the game calls: MonoBehaviour with coroutines (stepped once a frame from
// Canvas.HostFrame), Input's touch count (from the host's touches), GameObject.Find (no scene objects exist here),
// and the Android Java bridge (no Android on this machine: every Java call fails, so the game sees nothing installed).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack_ = new Stack<IEnumerator>();
		public bool Done { get { return stack_.Count == 0; } }
	}

	public class MonoBehaviour
	{
		static readonly List<Coroutine> running_ = new List<Coroutine>();

		// starts a coroutine: it runs to its first yield now, then one step a frame; a yielded IEnumerator runs inside it
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.stack_.Push(routine);
			Step(c);
			if (!c.Done) lock (running_) running_.Add(c);
			return c;
		}

		public void StopCoroutine(Coroutine c)
		{
			lock (running_) running_.Remove(c);
		}

		static void Step(Coroutine c)
		{
			while (c.stack_.Count > 0)
			{
				IEnumerator e = c.stack_.Peek();
				if (!e.MoveNext())
				{
					c.stack_.Pop();
					continue;
				}
				if (e.Current is IEnumerator inner) c.stack_.Push(inner);
				else return;
			}
		}

		public static void StepCoroutines()
		{
			Coroutine[] all;
			lock (running_) all = running_.ToArray();
			foreach (Coroutine c in all)
			{
				Step(c);
				if (c.Done) lock (running_) running_.Remove(c);
			}
		}
	}

	public static class Input
	{
		// fingers on the screen (set from Canvas.HostTouch)
		public static int touchCount;
	}

	public class GameObject
	{
		// no scene objects exist without Unity
		public static GameObject Find(string name) { return null; }

		public T GetComponent<T>() where T : class { return null; }
	}

	public class AndroidJavaObject
	{
		public T Call<T>(string method, params object[] args)
		{
			throw new InvalidOperationException("no Android Java VM: " + method);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly string className_;

		public AndroidJavaClass(string className)
		{
			className_ = className;
		}

		public T GetStatic<T>(string field)
		{
			throw new InvalidOperationException("no Android Java VM: " + className_ + "." + field);
		}
	}
}
