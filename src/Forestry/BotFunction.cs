/*
 * Holds a target object together with timer, body, event parameter and dinamic strings, and
 * formats all five fields into one readable line.
 */
using UnityEngine;

namespace Forestry
{
	class BotFunction
	{
		internal GameObject target;
		internal string dinamic;
		internal string body;
		internal float timer;
		internal string eventParam;

		public BotFunction(GameObject Target, string Body, float Timer, string _eventParam, string _dinamic)
		{
			target = Target;
			body = Body;
			timer = Timer;
			eventParam = _eventParam;
			dinamic = _dinamic;
		}

		public override string ToString()
		{
			return "Target: " + target + ". Dinamic: " + dinamic + ". Body: " + body + ". Timer: " + timer + ". EventParam: " + eventParam;
		}
	}
}
