/*
 * Plays the hare's two levels end to end through the test host. Game.Start and Game.Play build the
 * menus and a level scene, whose objects come from CarrotScene or an inline lambda. Taps, drags
 * and finger sequences then go through the engine host, and the tests read animator flags,
 * positions and the saved level state. Bed and Seed give each index the same x in the bed row and
 * the seed row, so a seed dragged straight down lands on its own bed.
 */
using Forestry.Example;
using Forestry.Scenes;
using UnityEngine;
using Xunit;

namespace Forestry.Tests
{
	public class HareLevelTests : HostTest
	{
		/// <summary>
		/// Fixed world points: basket sits on the CarrotDamCollider, can is where the watering can
		/// starts, coat is where the furcoat level puts its DamCollider, and away lies off every
		/// bed, seed and target.
		/// </summary>
		static readonly Vector3 basket = new Vector3(7, -3, 0), can = new Vector3(7, 3, 0), away = new Vector3(1, 2, 0), coat = new Vector3(4, 0, 0);

		/// <summary>
		/// Builds the hare as an Animator with an ObjectController and both usingStatic flags on,
		/// and returns the animator so a caller can hand it to a controller or add HareFurcoat to
		/// its object.
		/// </summary>
		static Animator Hare()
		{
			var hare = new GameObject("Hare", typeof(Animator)).AddComponent<ObjectController>();
			hare.usingStaticSetAnimatorTriger = hare.usingStaticSetAnimationBool = true;
			return hare.GetComponent<Animator>();
		}

		/// <summary>
		/// Bed x is 3i-4, so -4, -1 and 2 for the three carrots, all at y -1.
		/// </summary>
		static Vector3 Bed(int i)
		{
			return new Vector3(3 * i - 4, -1, 0);
		}

		/// <summary>
		/// Seeds sit straight above their beds at y 3; Seed(1) is (-1, 3), over Bed(1) at (-1, -1).
		/// </summary>
		static Vector3 Seed(int i)
		{
			return new Vector3(3 * i - 4, 3, 0);
		}

		/// <summary>
		/// Fills the carrot level: a CarrotController on a DragEvent object, linked to the hare,
		/// the watering can and three carrots, each with its own ground and seed; carrotStartName
		/// and seedStartName match the names given below, which are these strings plus the index.
		/// </summary>
		static void CarrotScene()
		{
			Game.Hints();
			var controller = new GameObject("Carrots", typeof(DragEvent)).AddComponent<CarrotController>();
			controller.hareAnimator = Hare();
			controller.carrotStartName = "Carrot";
			controller.seedStartName = "Seed";
			// The can is an OverBranchDrag whose overColliderName is Water, the name of each
			// carrot's Water child; its Animator and AudioSource go to the controller.
			var wateringCan = new GameObject("Can", typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D)).AddComponent<OverBranchDrag>();
			wateringCan.transform.position = can;
			wateringCan.overColliderName = "Water";
			controller.wateringCan = wateringCan.GetComponent<Animator>();
			controller.wateringCanAudioSource = wateringCan.GetComponent<AudioSource>();
			// The basket collider is on layer 9, the same layer as each carrot's DamCollider
			// child.
			new GameObject("CarrotDamCollider", typeof(BoxCollider2D)) { layer = 9 }.transform.position = basket;
			controller.carrots = new Carrot[3];
			for (int i = 0; i < 3; i++)
			{
				var carrot = new GameObject("Carrot" + i, typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(TouchDispatcher));
				carrot.transform.position = Bed(i);
				controller.carrots[i] = carrot.AddComponent<Carrot>();
				Game.Child(carrot, "DamCollider", typeof(BoxCollider2D)).layer = 9;
				Game.Child(carrot, "Water", typeof(BoxCollider2D));
				// Every child is set to localPosition (0, 0, 1), one unit along z while keeping
				// the carrot's x and y.
				foreach (Transform t in carrot.transform)
				{
					t.localPosition = Vector3.forward;
				}
				// Each Ground links back to its carrot; the test expects its SpriteRenderer to
				// show only while that carrot is lifted.
				new GameObject("Ground" + i, typeof(SpriteRenderer)).AddComponent<Ground>().carrot = carrot;
				var seed = new GameObject("Seed" + i, typeof(BoxCollider2D)).AddComponent<BranchDrag>();
				seed.transform.position = Seed(i);
				seed.overloadEndPos = true;
			}
		}

		/// <summary>
		/// Lifts carrot i by finger: it begins on the bed, rises 0.6 and then 1.2 units, holds one
		/// more frame at that height, is carried to 'to' and is released there. Game.Finger gives
		/// each point its own frame, and the half second lets the drop finish.
		/// </summary>
		static void Pull(int i, Vector3 to)
		{
			Vector3 up = Bed(i) + Vector3.up * 1.2f;
			Game.Finger(TouchPhase.Began, Bed(i), Bed(i) + Vector3.up * 0.6f, up, up, to);
			Game.Finger(TouchPhase.Ended, to);
			Host.Run(0.5f);
		}

		/// <summary>
		/// Walks the carrot level in order (planting, watering, lifting, basketing), checking a
		/// rejected move before each accepted one.
		/// </summary>
		[Fact]
		public void SeedsWateredGrowCarrotsAndTheThirdInTheBasketEndsTheLevel()
		{
			var manager = Game.Start();
			Game.Play("Carrot", CarrotScene);
			var hare = GameObject.Find("Hare").GetComponent<Animator>();
			var carrot = GameObject.Find("Carrot0").GetComponent<Animator>();

			// Tapping a bed before anything is planted sets the hare's Wrong flag, and a seed
			// dropped on away goes back to its start.
			EngineHost.Tap(Bed(0));
			Assert.True(hare.GetBool("Wrong"));
			EngineHost.Drag(Seed(0), away);
			Host.Run(0.5f);
			Assert.Equal(Seed(0), GameObject.Find("Seed0").transform.position);
			// A cancelled drag ends too: a later touch from empty ground moves nothing.
			Game.Finger(TouchPhase.Began, Seed(0), Seed(0) + Vector3.down * 0.5f);
			Game.Finger(TouchPhase.Canceled, Seed(0) + Vector3.down * 0.5f);
			// The later touch begins at coat, where nothing lies, and ends on Bed(0), so Seed0
			// must not move and Carrot0 must not reach Grade1.
			Game.Finger(TouchPhase.Began, coat, Bed(0));
			Game.Finger(TouchPhase.Ended, Bed(0));
			Host.Run(0.5f);
			Assert.Equal(Seed(0), GameObject.Find("Seed0").transform.position);
			Assert.False(carrot.GetBool("Grade1"));
			// Plants seed i on Bed(i); the assertions after the loop cover planting as a whole.
			for (int i = 0; i < 3; i++)
			{
				EngineHost.Drag(Seed(i), Bed(i));
				Host.Run(0.5f);
			}
			Assert.True(carrot.GetBool("Grade1"));
			Assert.True(hare.GetBool("Correct"));
			Assert.False(GameObject.Find("Carrot0/DamCollider").GetComponent<Collider2D>().enabled);
			Assert.Equal(0, GameObject.Find("Seed0").GetComponent<SpriteRenderer>().color.a);

			var wateringCan = GameObject.Find("Can");
			// Calls the can's OnTriggerEnter2D or OnTriggerExit2D by message, with carrot i's
			// Water collider, as the physics engine would.
			System.Action<string, int> water = (message, i) => wateringCan.SendMessage(message, GameObject.Find("Carrot" + i + "/Water").GetComponent<Collider2D>());
			// This finger stays down through all the watering and lifts at Bed(2) only after the
			// loop.
			Game.Finger(TouchPhase.Began, can, Bed(0));
			water("OnTriggerEnter2D", 0);
			Assert.True(wateringCan.GetComponent<Animator>().GetBool("InBool"));
			// One second over carrot 0 is too short: Carrot0 still lacks Grade2. A 2.1-second stay
			// over each carrot in turn is what the test expects to bring Grade2 and Correct2.
			Host.Run(1f);
			water("OnTriggerExit2D", 0);
			Host.Run(1.5f);
			Assert.False(carrot.GetBool("Grade2"));
			for (int i = 0; i < 3; i++)
			{
				water("OnTriggerEnter2D", i);
				Host.Run(2.1f);
				water("OnTriggerExit2D", i);
			}
			Game.Finger(TouchPhase.Ended, Bed(2));
			Assert.True(carrot.GetBool("Grade2"));
			Assert.True(hare.GetBool("Correct2"));

			// A short lift sets Carrot1's Drag float to the 0.6 lift. Released at that height, it
			// falls back to 0.
			Game.Finger(TouchPhase.Began, Bed(1), Bed(1) + Vector3.up * 0.6f);
			Assert.Equal(0.6f, GameObject.Find("Carrot1").GetComponent<Animator>().GetFloat("Drag"), 3);
			Game.Finger(TouchPhase.Ended, Bed(1) + Vector3.up * 0.6f);
			Host.Run(0.5f);
			Assert.Equal(0, GameObject.Find("Carrot1").GetComponent<Animator>().GetFloat("Drag"));
			Assert.Null(GameObject.Find("Carrot1").GetComponent<BranchDrag>());

			// A full lift carried to away shows Ground0 while the carrot is held. Dropped there,
			// the carrot returns to Bed(0) and the ground hides again.
			var ground = GameObject.Find("Ground0").GetComponent<SpriteRenderer>();
			Assert.False(ground.enabled);
			Game.Finger(TouchPhase.Began, Bed(0), Bed(0) + Vector3.up * 0.6f, Bed(0) + Vector3.up * 1.2f, away);
			Assert.True(ground.enabled);
			Game.Finger(TouchPhase.Ended, away);
			Host.Run(0.5f);
			Assert.False(ground.enabled);
			Assert.Equal(Bed(0), carrot.transform.position);
			// With Ground0 destroyed, another drag to away is run with no assertion, so it only
			// has to not throw.
			Object.Destroy(ground.gameObject);
			EngineHost.Drag(Bed(0), away);
			Host.Run(0.5f);

			// Carrot0 dragged into the basket sets Put; carrots 1 and 2 go through Pull, and Joy
			// comes only with the third.
			EngineHost.Drag(Bed(0), basket);
			Host.Run(0.5f);
			Assert.True(carrot.GetBool("Put"));
			Pull(1, basket);
			Assert.False(hare.GetBool("Joy"));
			Pull(2, basket);
			Assert.True(hare.GetBool("Joy"));
			Host.Run(2f);
			Assert.True(manager.CheckLevelIsComplete("Carrot"));
		}

		/// <summary>
		/// Seven BranchDrag pieces in a column at x -6, each with the hare as endPos and a
		/// SpriteFurGroup that carries the piece's name and holds a hidden fur sprite on the hare.
		/// </summary>
		[Fact]
		public void SevenFurPiecesOnTheCoatShowTheirSpritesAndTheHareRejoices()
		{
			var manager = Game.Start();
			Game.Play("Furcoat", () =>
			{
				Game.Hints();
				var hare = Hare().gameObject.AddComponent<HareFurcoat>();
				hare.spritesGroup = new HareFurcoat.SpriteFurGroup[7];
				new GameObject("DamCollider", typeof(BoxCollider2D)) { layer = 9 }.transform.position = coat;
				var controller = new GameObject("Furcoat", typeof(DragEvent)).AddComponent<FurcoatController>();
				controller.dragHelpers = new GameObject("DragHelpers");
				for (int i = 0; i < 7; i++)
				{
					var piece = new GameObject("Piece" + i, typeof(SpriteRenderer), typeof(BoxCollider2D)).AddComponent<BranchDrag>();
					piece.transform.position = new Vector3(-6, i - 3, 0);
					piece.endPos = hare.transform;
					var fur = Game.Child(hare.gameObject, "fur_" + i, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
					hare.spritesGroup[i] = new HareFurcoat.SpriteFurGroup { name = piece.name, sprites = new[] { fur } };
				}
			});
			var animator = GameObject.Find("Hare").GetComponent<Animator>();
			var fur0 = GameObject.Find("Hare/fur_0").GetComponent<SpriteRenderer>();
			Assert.False(fur0.enabled);

			// A piece dropped on away returns to its start and reveals nothing.
			var start = GameObject.Find("Piece0").transform.position;
			EngineHost.Drag(start, away);
			Host.Run(0.5f);
			Assert.Equal(start, GameObject.Find("Piece0").transform.position);
			Assert.False(fur0.enabled);
			Assert.False(animator.GetBool("Correct2"));
			// Joy is checked false before each drop, so it may come only with the seventh piece;
			// each drop must reveal its own fur_i.
			for (int i = 0; i < 7; i++)
			{
				Assert.False(animator.GetBool("Joy"));
				EngineHost.Drag(GameObject.Find("Piece" + i).transform.position, coat);
				Host.Run(0.5f);
				Assert.True(GameObject.Find("Hare/fur_" + i).GetComponent<SpriteRenderer>().enabled);
			}
			Assert.True(animator.GetBool("Correct2"));
			Assert.True(animator.GetBool("Joy"));
			// The last clip's event is sent by hand, and 2.1 seconds later the level should be
			// saved as solved.
			animator.SendMessage("CallExitScene");
			Host.Run(2.1f);
			Assert.True(manager.CheckLevelIsComplete("Furcoat"));
		}
	}
}
