/*
 * Three squirrel scene tests: mushroom, nutwood and hollow. Each builds objects inside Game.Play's
 * setup callback, then taps, drags or replays animation clips through Game.Clip. Animator.Play
 * forces a state first, because taps only count in the right state. Results are read from Animator
 * parameters, parents and particle objects. Every test ends with CallExitScene and Game.End for
 * its level.
 */
using System;
using Forestry.Example;
using Forestry.Scenes;
using UnityEngine;
using Xunit;

namespace Forestry.Tests
{
	public class SquirrelLevelTests : HostTest
	{
		/// <summary>
		/// Puts a draggable mushroom at the bush's x and the given y, with a 0.5 collider and a
		/// Touch child one unit forward along z.
		/// </summary>
		static GameObject Mushroom(BushHidden bush, float dy)
		{
			var mush = Game.Put("Mush", bush.transform.position.x, dy, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(TouchDispatcher), typeof(BranchDrag), typeof(SortingDrag), typeof(Mush));
			mush.GetComponent<BoxCollider2D>().size = Vector2.one * 0.5f;
			mush.GetComponent<BranchDrag>().overloadEndPos = true;
			mush.GetComponent<Mush>().touch = Game.Child(mush, "Touch", typeof(BoxCollider2D));
			mush.GetComponent<Mush>().touch.transform.localPosition = Vector3.forward;
			return mush;
		}

		[Fact]
		public void MushroomsDraggedOutOfTappedBushesOntoAnchorsMakeTheSquirrelJoyful()
		{
			Game.Start();
			SquirrelMushroomController squirrel = null;
			var bushes = new BushHidden[4];
			var anchors = new Transform[8];
			Game.Play("mushroom", () =>
			{
				Game.Hints().gameObject.AddComponent<DragEvent>().gameObject.AddComponent<EmotionsEvent>();
				squirrel = Game.Put("Squirrel", -6, -3, typeof(Animator), typeof(TouchDispatcher), typeof(ObjectController), typeof(BoxCollider2D), typeof(SquirrelMushroomController)).GetComponent<SquirrelMushroomController>();
				squirrel.branch = Game.Put("Branch", -6, 3, typeof(Animator), typeof(BranchUnderShake)).GetComponent<BranchUnderShake>();
				new GameObject("Mushrooms", typeof(MushroomController)).GetComponent<MushroomController>().squirrel = squirrel;
				// Eight layer 9 anchors at y 4 with x from -3 to 4, and four bushes at x -3, -1, 1
				// and 3, each with two mushrooms.
				for (int i = 0; i < 8; i++)
				{
					anchors[i] = Game.Put("DamCollider" + i, i - 3, 4, typeof(BoxCollider2D)).transform;
					anchors[i].gameObject.layer = 9;
				}
				for (int i = 0; i < 4; i++)
				{
					bushes[i] = Game.Put("Bush" + i, 2 * i - 3, 0, typeof(Animator), typeof(TouchDispatcher), typeof(ObjectController), typeof(BoxCollider2D), typeof(BushHidden)).GetComponent<BushHidden>();
					bushes[i].mush1 = Mushroom(bushes[i], -0.3f);
					bushes[i].mush2 = Mushroom(bushes[i], 0.3f);
				}
				// The shake reaches bush 0 only, which is why Anim is checked on bushes[0].
				squirrel.branch.bush = bushes[0].gameObject;
			});
			var animator = squirrel.GetComponent<Animator>();
			Game.Clip(squirrel, "StartEnd");
			// Taps count in the Idle1 states only.
			animator.Play("Squirrel_Move_Left");
			EngineHost.Tap(squirrel.transform.position);
			Assert.False(animator.GetBool("Left"));
			animator.Play("Squirrel_Idle1_R");
			EngineHost.Tap(squirrel.transform.position);
			Assert.True(animator.GetBool("Left"));
			// The Shake clip event shakes the branch and starts bush 0.
			Game.Clip(squirrel, "Shake");
			Assert.True(squirrel.branch.GetComponent<Animator>().GetBool("Shake"));
			Assert.True(bushes[0].GetComponent<Animator>().GetBool("Anim"));

			// Counts placed mushrooms across all bushes and picks the next free anchor, so anchor
			// n takes the nth mushroom.
			int n = 0;
			foreach (var bush in bushes)
			{
				var bushAnimator = bush.GetComponent<Animator>();
				// A bush ignores a tap until it is in the Stay state.
				EngineHost.Tap(bush.transform.position);
				Assert.False(bushAnimator.GetBool("Open"));
				bushAnimator.Play("Stay");
				EngineHost.Tap(bush.transform.position);
				Assert.True(bushAnimator.GetBool("Open"));
				Assert.True(animator.GetBool("Success"));
				Game.Clip(bush, "OpenEnd");
				foreach (var mush in new[] { bush.mush1, bush.mush2 })
				{
					// Dropped off the anchors, the mushroom glides back and is not counted.
					var start = mush.transform.position;
					EngineHost.Drag(start, new Vector3(0, -4, 0));
					Host.Run(0.5f);
					Assert.Equal(start, mush.transform.position);
					EngineHost.Drag(start, anchors[n].position);
					Host.Run(0.5f);
					Assert.Same(anchors[n++], mush.transform.parent);
					// Joy is only set by the eighth mushroom, the second one from bush 3.
					Assert.Equal(n == 8, animator.GetBool("Joy"));
				}
				// Once both mushrooms are placed, the bush closes.
				Assert.True(bushAnimator.GetBool("CloseBool"));
				// A closed bush shows Empty, until Joy stops the emotions.
				animator.ResetTrigger("Empty");
				EngineHost.Tap(bush.transform.position);
				// On the last bush n is 8, so Empty stays false there.
				Assert.Equal(n < 8, animator.GetBool("Empty"));
			}
			// Each mushroom laid on its anchor shows the complete effect there.
			Assert.Equal(8, Array.FindAll(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), fx => fx.name == "CompleteFx(Clone)").Length);

			squirrel.SendMessage("CallExitScene");
			Game.End("mushroom");
		}

		[Fact]
		public void TheBasketAndItsColliderPlayTheTapFromIdleOnly()
		{
			Game.Start();
			GameObject basket = null, dam = null;
			Game.Play("nutwood", () =>
			{
				basket = Game.Put("Basket", 0, 0, typeof(Animator), typeof(TouchDispatcher), typeof(ObjectController), typeof(BoxCollider2D), typeof(BasketNutwoodController));
				dam = Game.Put("DamCollider", 3, 0, typeof(TouchDispatcher), typeof(BoxCollider2D));
				basket.GetComponent<BasketNutwoodController>().damCollider = dam;
			});
			var animator = basket.GetComponent<Animator>();
			// A tap while the basket is in its Tap state is ignored; from New State it sets Tap.
			animator.Play("Tap");
			EngineHost.Tap(basket.transform.position);
			Assert.False(animator.GetBool("Tap"));
			animator.Play("New State");
			EngineHost.Tap(basket.transform.position);
			Assert.True(animator.GetBool("Tap"));
			// A tap on the dam collider also sets the basket's Tap.
			animator.ResetTrigger("Tap");
			EngineHost.Tap(dam.transform.position);
			Assert.True(animator.GetBool("Tap"));

			basket.SendMessage("CallExitScene");
			Game.End("nutwood");
		}

		[Fact]
		public void TheSquirrelTappedToSleepTurnsTheHollowToNight()
		{
			Game.Start();
			SquirrelHollowController squirrel = null;
			Animator owl = null;
			Game.Play("hollow", () =>
			{
				Game.Hints().gameObject.AddComponent<DragEvent>().gameObject.AddComponent<EmotionsEvent>();
				new GameObject("Sky", typeof(SpriteSwitchEvent));
				owl = Game.Put("Owl", 3, 3, typeof(Animator), typeof(NightClickObject)).GetComponent<Animator>();
				squirrel = Game.Put("Squirrel", 0, 0, typeof(Animator), typeof(TouchDispatcher), typeof(ObjectController), typeof(BoxCollider2D), typeof(SquirrelHollowController)).GetComponent<SquirrelHollowController>();
				squirrel.coll = squirrel.GetComponent<BoxCollider2D>();
			});
			var animator = squirrel.GetComponent<Animator>();
			// A tap in idle sends the squirrel to sleep without Tap; a second tap while asleep
			// sets Tap.
			animator.Play("squirell_Idle");
			EngineHost.Tap(squirrel.transform.position);
			Assert.True(animator.GetBool("Sleep"));
			Assert.False(animator.GetBool("Tap"));
			animator.Play("squirell_Sleep");
			EngineHost.Tap(squirrel.transform.position);
			Assert.True(animator.GetBool("Tap"));

			// The Night clip event sets the owl's Night float to 1 and disables the squirrel's
			// collider.
			Game.Clip(squirrel, "Night");
			Assert.Equal(1, owl.GetFloat("Night"));
			Assert.False(squirrel.coll.enabled);
			squirrel.SendMessage("CallExitScene");
			Game.End("hollow");
		}
	}
}
