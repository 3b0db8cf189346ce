/*
 * Declares the app-wide event manager and its event argument classes: intro end, level loaded,
 * fade-in complete, and OnLocationEdit carrying a system language.
 */
using Telravo;
using System;

namespace Forestry
{
	public class GlobalEventManager : MobileEventManager<GlobalEventManager>
	{
	}

	public class IntroEnd : EventArgs
	{
	}

	public class OnLevelLoaded : EventArgs
	{

	}

	public class OnLocationEdit : EventArgs
	{
		public UnityEngine.SystemLanguage language;

		public OnLocationEdit(UnityEngine.SystemLanguage language)
		{
			this.language = language;
		}
	}

	public class OnFadeInComplete : EventArgs
	{

	}
}
