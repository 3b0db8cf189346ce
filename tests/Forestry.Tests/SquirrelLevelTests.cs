using System;
using Forestry.Example;
using Forestry.Scenes;
using UnityEngine;
using Xunit;

namespace Forestry.Tests
{
	public class SquirrelLevelTests : HostTest
	{
		static GameObject Obj(string name, float x, float y, params Type[] components)
		{
			var go = new GameObject(name, components);
			go.transform.position = new Vector3(x, y, 0);
			return go;
		}

		/// <summary>
		/// The scene's hints (a blank bubble) and its drag and emotion hubs.
		/// </summary>
		static void Hints()
		{
			var help = new GameObject("Help", typeof(Help), typeof(DragEvent), typeof(EmotionsEvent)).GetComponent<Help>();
			help.helpPrefab = EngineHost.Prefab("Bubble");
			help.targetTransform = help.transform;
			help.context = new Help.HelpContext[0];
		}

		static void Clip(Component target, string name)
		{
			target.SendMessage("SetAnimationEvent", name);
		}

		static GameObject Mushroom(BushHidden bush, float dy)
		{
			var mush = Obj("Mush", bush.transform.position.x, dy, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(TouchDispatcher), typeof(BranchDrag), typeof(SortingDrag), typeof(Mush));
			mush.GetComponent<BoxCollider2D>().size = Vector2.one * 0.5f;
			mush.GetComponent<BranchDrag>().overloadEndPos = true;
			mush.GetComponent<Mush>().touch = Game.Child(mush, "Touch", typeof(BoxCollider2D));
			mush.GetComponent<Mush>().touch.transform.localPosition = Vector3.forward;
			return mush;
		}

		static void End(string level)
		{
			Host.Run(2.1f);
			Assert.True(GameManager.Instance.CheckLevelIsComplete(level));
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
				Hints();
				squirrel = Obj("Squirrel", -6, -3, typeof(Animator), typeof(TouchDispatcher), typeof(ObjectController), typeof(BoxCollider2D), typeof(SquirrelMushroomController)).GetComponent<SquirrelMushroomController>();
				squirrel.branch = Obj("Branch", -6, 3, typeof(Animator), typeof(BranchUnderShake)).GetComponent<BranchUnderShake>();
				new GameObject("Mushrooms", typeof(MushroomController)).GetComponent<MushroomController>().squirrel = squirrel;
				for (int i = 0; i < 8; i++)
				{
					anchors[i] = Obj("DamCollider" + i, i - 3, 4, typeof(BoxCollider2D)).transform;
					anchors[i].gameObject.layer = 9;
				}
				for (int i = 0; i < 4; i++)
				{
					bushes[i] = Obj("Bush" + i, 2 * i - 3, 0, typeof(Animator), typeof(TouchDispatcher), typeof(ObjectController), typeof(BoxCollider2D), typeof(BushHidden)).GetComponent<BushHidden>();
					bushes[i].mush1 = Mushroom(bushes[i], -0.3f);
					bushes[i].mush2 = Mushroom(bushes[i], 0.3f);
				}
				squirrel.branch.bush = bushes[0].gameObject;
			});
			var animator = squirrel.GetComponent<Animator>();
			Clip(squirrel, "StartEnd");
			// Taps count in the Idle1 states only.
			animator.Play("Squirrel_Move_Left");
			EngineHost.Tap(squirrel.transform.position);
			Assert.False(animator.GetBool("Left"));
			animator.Play("Squirrel_Idle1_R");
			EngineHost.Tap(squirrel.transform.position);
			Assert.True(animator.GetBool("Left"));
			Clip(squirrel, "Shake");
			Assert.True(squirrel.branch.GetComponent<Animator>().GetBool("Shake"));
			Assert.True(bushes[0].GetComponent<Animator>().GetBool("Anim"));

			int n = 0;
			foreach (var bush in bushes)
			{
				var bushAnimator = bush.GetComponent<Animator>();
				EngineHost.Tap(bush.transform.position);
				Assert.False(bushAnimator.GetBool("Open"));
				bushAnimator.Play("Stay");
				EngineHost.Tap(bush.transform.position);
				Assert.True(bushAnimator.GetBool("Open"));
				Assert.True(animator.GetBool("Success"));
				Clip(bush, "OpenEnd");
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
					Assert.Equal(n == 8, animator.GetBool("Joy"));
				}
				Assert.True(bushAnimator.GetBool("CloseBool"));
				// A closed bush shows Empty, until Joy stops the emotions.
				animator.ResetTrigger("Empty");
				EngineHost.Tap(bush.transform.position);
				Assert.Equal(n < 8, animator.GetBool("Empty"));
			}

			squirrel.SendMessage("CallExitScene");
			End("mushroom");
		}

		[Fact]
		public void TheBasketAndItsColliderPlayTheTapFromIdleOnly()
		{
			Game.Start();
			GameObject basket = null, dam = null;
			Game.Play("nutwood", () =>
			{
				basket = Obj("Basket", 0, 0, typeof(Animator), typeof(TouchDispatcher), typeof(ObjectController), typeof(BoxCollider2D), typeof(BasketNutwoodController));
				dam = Obj("DamCollider", 3, 0, typeof(TouchDispatcher), typeof(BoxCollider2D));
				basket.GetComponent<BasketNutwoodController>().damCollider = dam;
			});
			var animator = basket.GetComponent<Animator>();
			animator.Play("Tap");
			EngineHost.Tap(basket.transform.position);
			Assert.False(animator.GetBool("Tap"));
			animator.Play("New State");
			EngineHost.Tap(basket.transform.position);
			Assert.True(animator.GetBool("Tap"));
			animator.ResetTrigger("Tap");
			EngineHost.Tap(dam.transform.position);
			Assert.True(animator.GetBool("Tap"));

			basket.SendMessage("CallExitScene");
			End("nutwood");
		}

		[Fact]
		public void TheSquirrelTappedToSleepTurnsTheHollowToNight()
		{
			Game.Start();
			SquirrelHollowController squirrel = null;
			Animator owl = null;
			Game.Play("hollow", () =>
			{
				Hints();
				new GameObject("Sky", typeof(SpriteSwitchEvent));
				owl = Obj("Owl", 3, 3, typeof(Animator), typeof(NightClickObject)).GetComponent<Animator>();
				squirrel = Obj("Squirrel", 0, 0, typeof(Animator), typeof(TouchDispatcher), typeof(ObjectController), typeof(BoxCollider2D), typeof(SquirrelHollowController)).GetComponent<SquirrelHollowController>();
				squirrel.coll = squirrel.GetComponent<BoxCollider2D>();
			});
			var animator = squirrel.GetComponent<Animator>();
			animator.Play("squirell_Idle");
			EngineHost.Tap(squirrel.transform.position);
			Assert.True(animator.GetBool("Sleep"));
			Assert.False(animator.GetBool("Tap"));
			animator.Play("squirell_Sleep");
			EngineHost.Tap(squirrel.transform.position);
			Assert.True(animator.GetBool("Tap"));

			Clip(squirrel, "Night");
			Assert.Equal(1, owl.GetFloat("Night"));
			Assert.False(squirrel.coll.enabled);
			squirrel.SendMessage("CallExitScene");
			End("hollow");
		}
	}
}
