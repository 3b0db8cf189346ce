/*
 * Declares the game-level event manager and the event argument classes used alongside it: a
 * free-form string with an optional target object, a level-resolved signal, an animal selection on
 * the map, a pause toggle and a level-increment signal.
 */
using Telravo;
using System;
using UnityEngine;

namespace Forestry
{
	public class GameEventManager : MobileEventManager<GameEventManager>
	{

	}

	/// <summary>
	/// Класс для передачи произвольных параметров
	/// </summary>
	public class GameCustomEvent : EventArgs
	{
		public string args;
		public GameObject target;

		/// <summary>
		/// With only a string given, target stays null.
		/// </summary>
		public GameCustomEvent(string args)
		{
			this.args = args;
			this.target = null;
		}

		public GameCustomEvent(string args, GameObject target)
		{
			this.args = args;
			this.target = target;
		}
	}

	public class OnResolveLevel : EventArgs
	{
	}

	public class SelectAnimalsOnMap : EventArgs
	{
		public string animalsName;

		public SelectAnimalsOnMap(string animalsName)
		{
			this.animalsName = animalsName;
		}
	}

	public class OnPause : EventArgs
	{
		public bool on;

		public OnPause(bool on)
		{
			this.on = on;
		}
	}

	public class OnIncrementLevel : EventArgs
	{
	}
}
