using UnityEngine;

namespace Forestry
{
	/// <summary>
	/// A component that ScreenPlay's "delegate/Component(args)" step calls.
	/// </summary>
	public interface IBot
	{
		void Delegate(string[] args);
	}

	/// <summary>
	/// A hint bubble that Help creates.
	/// </summary>
	public interface IHelp
	{
		void Show(GameObject context);
		void Hide(bool Destroy = true);
		void Open();
	}

	/// <summary>
	/// A target of ObjectController.SendFunction.
	/// </summary>
	public interface IFunction
	{
		void Function(string[] args);
	}

	/// <summary>
	/// A target of ObjectController.PlayAudioName.
	/// </summary>
	public interface IAudio
	{
		void PlayAudio(string name);
	}

	/// <summary>
	/// Marks a touchable scene object.
	/// </summary>
	public interface ITouchObject
	{
	}
}
