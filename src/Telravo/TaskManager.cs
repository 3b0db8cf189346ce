using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Telravo
{
	/// <summary>
	/// A delayed call; has carries the caller's values to the callback.
	/// </summary>
	public class Task
	{
		public string name;
		public Hashtable has;

		public Task(string name, Hashtable has)
		{
			this.name = name;
			this.has = has;
		}
	}

	/// <summary>
	/// Runs each callback once after its delay, in game time or, when realtime is set, in real
	/// time, so it also runs during a pause. It serves the whole game and outlives scene loads.
	/// </summary>
	public class TaskManager : Singleton<TaskManager>
	{
		class Entry
		{
			public Task task;
			public float time;
			public Action<Task> callback;
			public bool realtime;
			public object owner;
		}

		private List<Entry> tasks = new List<Entry>();

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		public void AddTask(float delay, Action<Task> callback)
		{
			AddTask(delay, callback, false);
		}

		public void AddTask(float delay, Action<Task> callback, bool realtime)
		{
			AddTask(new Task(string.Empty, new Hashtable()), delay, callback, realtime, null);
		}

		/// <summary>
		/// A task whose owner is a destroyed object is dropped.
		/// </summary>
		public void AddTask(Task task, float delay, Action<Task> callback, bool realtime, object owner)
		{
			float now = realtime ? Time.realtimeSinceStartup : Time.time;
			tasks.Add(new Entry { task = task, time = now + delay, callback = callback, realtime = realtime, owner = owner });
		}

		void Update()
		{
			foreach (var e in tasks.ToArray())
			{
				if ((e.realtime ? Time.realtimeSinceStartup : Time.time) < e.time)
				{
					continue;
				}
				tasks.Remove(e);
				if (e.owner is UnityEngine.Object && (UnityEngine.Object)e.owner == null)
				{
					continue;
				}
				e.callback(e.task);
			}
		}
	}
}
