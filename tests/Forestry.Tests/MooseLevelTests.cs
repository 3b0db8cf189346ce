/*
 * Two tests build the Feeding and Swamp scenes inside the setup callback given to Game.Play, then
 * drive them with drags, finger strokes and SendMessage calls. The SendMessage calls play the part
 * of animation events. The shared mouth point is both the drag target and the position of the
 * feeding end collider, so a drop there reaches the moose. Each test checks Animator parameters
 * and looks objects up by name, so the names given in setup must match the later lookups. Each
 * test ends by sending CallExitScene and checking that the manager marks the level complete.
 */
using Forestry.Example;
using Forestry.Scenes;
using UnityEngine;
using Xunit;

namespace Forestry.Tests
{
	public class MooseLevelTests : HostTest
	{
		/// <summary>
		/// The drag target for feeding, also used as the position of the layer 9 DamCollider end
		/// point.
		/// </summary>
		static readonly Vector3 mouth = new Vector3(5, 0, 0);

		static GameObject Food(int i)
		{
			return GameObject.Find("Food" + i);
		}

		/// <summary>
		/// Drags food i onto the mouth and waits 0.2 s, then replays each clip name as an animation
		/// event with 0.3 s between them; the names are sent in the order given, for example Eat,
		/// DeleteEat, UnlockEat.
		/// </summary>
		static void Feed(GameObject moose, int i, params string[] clip)
		{
			EngineHost.Drag(Food(i).transform.position, mouth);
			Host.Run(0.2f);
			foreach (var e in clip)
			{
				moose.SendMessage("SetAnimationEvent", e);
				Host.Run(0.3f);
			}
		}

		[Fact]
		public void TheMooseEatsFifteenFoodsRejectsAWrongOneAndRejoices()
		{
			var manager = Game.Start();
			Game.Play("Feeding", () =>
			{
				Game.Hints();
				new GameObject("DragEvent", typeof(DragEvent));
				var moose = new GameObject("Moose", typeof(Animator), typeof(TouchDispatcher), typeof(ObjectController)).AddComponent<MooseFeedingController>();
				moose.eatTarget = moose.completeTarget = moose.transform;
				var feeding = new GameObject("Feeding").AddComponent<FeedingController>();
				feeding.moose = moose;
				feeding.endPos = new GameObject("DamCollider", typeof(BoxCollider2D)) { layer = 9 }.transform;
				feeding.endPos.position = mouth;
				// Sixteen foods in two rows of eight: x is i % 8 - 7, from -7 to 0, and y is -3
				// for i below 8, else 3; Food9, for example, sits at (-6, 3, 0). Only Food0 is not
				// eatable.
				for (int i = 0; i < 16; i++)
				{
					var food = new GameObject("Food" + i, typeof(SpriteRenderer), typeof(BoxCollider2D)).AddComponent<EatController>();
					food.transform.position = new Vector3(i % 8 - 7, i < 8 ? -3 : 3, 0);
					food.eatable = i > 0;
				}
			});
			var moose = GameObject.Find("Moose");
			var animator = moose.GetComponent<Animator>();

			// Feeding the uneatable Food0 sets Wrong and leaves Eat false.
			Feed(moose, 0);
			Assert.True(animator.GetBool("Wrong"));
			Assert.False(animator.GetBool("Eat"));
			// While the wrong reaction runs, a drag on Food1 must leave it where it was.
			var locked = Food(1).transform.position;
			EngineHost.Drag(locked, mouth);
			Host.Run(0.2f);
			Assert.Equal(locked, Food(1).transform.position);
			// Wrong then UnlockEat end the reaction, after which the rejected Food0 is on the Back
			// sorting layer.
			moose.SendMessage("SetAnimationEvent", "Wrong");
			moose.SendMessage("SetAnimationEvent", "UnlockEat");
			Assert.Equal("Back", Food(0).GetComponent<SpriteRenderer>().sortingLayerName);

			// Each of the fifteen eatable foods is destroyed after its Eat, DeleteEat and
			// UnlockEat events, and Joy stays false until the last one is eaten.
			for (int i = 1; i <= 15; i++)
			{
				Assert.False(animator.GetBool("Joy"));
				Feed(moose, i, "Eat", "DeleteEat", "UnlockEat");
				Assert.Null(Food(i));
			}
			Assert.True(animator.GetBool("Joy"));
			moose.SendMessage("CallExitScene");
			Host.Run(2.1f);
			Assert.True(manager.CheckLevelIsComplete("Feeding"));
		}

		[Fact]
		public void TheMooseWalksThePathDrawnLeftwardsAfterWrongStrokesReset()
		{
			var manager = Game.Start();
			Game.Play("Swamp", () =>
			{
				Game.Hints();
				new GameObject("SpriteSwitch", typeof(SpriteSwitchEvent));
				var moose = new GameObject("Moose", typeof(Animator), typeof(ObjectController)).AddComponent<MooseSwampController>();
				// The moose controller is its own function target; the later SendFunction with
				// 0,Bird must end with the Bird tapped.
				moose.GetComponent<ObjectController>().functionTargets = new Object[] { moose };
				moose.transform.position = new Vector3(4, 0, 0);
				var draw = Game.Child(moose.gameObject, "DrawPoint", typeof(CircleCollider2D), typeof(TouchDispatcher)).AddComponent<DrawPoint>();
				draw.line = EngineHost.Prefab("Line");
				draw.wrong = EngineHost.Prefab("Wrong");
				draw.finish = EngineHost.Prefab("Finish");
				draw.delayForDestroy = 0.5f;
				draw.moose = moose;
				// These colliders are placed away from the stroke; the test reaches them only
				// through the contact helper.
				foreach (var name in new[] { "Point2", "WrongObj", "FinishObj" })
				{
					new GameObject(name, typeof(BoxCollider2D)).transform.position = new Vector3(0, -4, 0);
				}
				new GameObject("Bird", typeof(Animator), typeof(TouchDispatcher), typeof(ObjectController)).GetComponent<ObjectController>().overrideTapAnimation = true;
			});
			string look = null;
			Object.FindObjectOfType<SpriteSwitchEvent>().Switch += key => look = key;
			var moose = GameObject.Find("Moose");
			var draw = GameObject.Find("DrawPoint");
			// The moose stands at x 4, so left (3.2) and further (2.4) lie along a leftward stroke
			// from the DrawPoint.
			Vector3 start = draw.transform.position, left = new Vector3(3.2f, 0, 0), further = new Vector3(2.4f, 0, 0);
			// Simulates the DrawPoint's trigger touching the named collider.
			System.Action<string> contact = name => draw.SendMessage("OnTriggerEnter2D", GameObject.Find(name).GetComponent<Collider2D>());

			// First stroke goes left and then back right to 3.9, which turns the look Red and
			// leaves a Line clone. After the finger lifts and 0.6 s pass (more than
			// delayForDestroy 0.5), no clones remain and the DrawPoint is back at start.
			Game.Finger(TouchPhase.Began, start, left, new Vector3(3.9f, 0, 0));
			Assert.Equal("Red", look);
			Assert.NotNull(GameObject.Find("Line(Clone)"));
			Game.Finger(TouchPhase.Ended, left);
			Host.Run(0.6f);
			Assert.Null(GameObject.Find("Line(Clone)"));
			Assert.Null(GameObject.Find("Wrong(Clone)"));
			Assert.Equal(start, draw.transform.position);

			// Second stroke touches WrongObj and is reset the same way.
			look = null;
			Game.Finger(TouchPhase.Began, start, left);
			contact("WrongObj");
			Game.Finger(TouchPhase.Ended, further);
			Assert.Equal("Red", look);
			Host.Run(0.6f);
			Assert.Equal(start, draw.transform.position);

			// Third stroke runs leftward through Point2 to FinishObj; path2 is only set after the
			// 0.6 s wait, and by then the DrawPoint and line are gone.
			Game.Finger(TouchPhase.Began, start, left, further);
			contact("Point2");
			Game.Finger(TouchPhase.Moved, new Vector3(1.6f, 0, 0));
			contact("FinishObj");
			Game.Finger(TouchPhase.Ended, new Vector3(1.6f, 0, 0));
			Assert.False(moose.GetComponent<Animator>().GetBool("path2"));
			Host.Run(0.6f);
			Assert.True(moose.GetComponent<Animator>().GetBool("path2"));
			Assert.Null(GameObject.Find("DrawPoint"));
			Assert.Null(GameObject.Find("Line(Clone)"));

			moose.SendMessage("SendFunction", "0,Bird");
			Assert.True(GameObject.Find("Bird").GetComponent<Animator>().GetBool("Tap"));
			// Leaving the scene and waiting 2.1 s marks Swamp complete.
			moose.SendMessage("CallExitScene");
			Host.Run(2.1f);
			Assert.True(manager.CheckLevelIsComplete("Swamp"));
		}
	}
}
