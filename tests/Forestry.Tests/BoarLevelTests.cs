/*
 * Plays the boar's two levels in the test host: RootBoar, where the boar eats five roots, and
 * Acorn, where it shakes the oak for the piglet. Each scene is built in a lambda passed to
 * Game.Play. Taps, named clip events and Host.Run then drive the controllers in the engine's
 * order, and asserts read animator parameters and object state. Each test ends by waiting out the
 * exit and asking GameManager whether the level counts as complete.
 */
using System;
using Forestry.Example;
using Forestry.Scenes;
using UnityEngine;
using Xunit;

namespace Forestry.Tests
{
	public class BoarLevelTests : HostTest
	{
		[Fact]
		public void TheBoarWalksToEachTouchedRootAndEatsItJoyfulAtTheFifth()
		{
			Game.Start();
			BoarRootController boar = null;
			var roots = new GameObject[5];
			Game.Play("RootBoar", () =>
			{
				Game.Hints();
				boar = Game.Put("Boar", -5, -3, typeof(Animator), typeof(TouchDispatcher), typeof(ObjectController), typeof(BoxCollider2D), typeof(BoarRootController)).GetComponent<BoarRootController>();
				new GameObject("Roots", typeof(RootBoarController)).GetComponent<RootBoarController>().boar = boar;
				// Roots Root1 to Root5 stand at x = 2i - 4 on y = 2, so Root5 is at x = 4. Each
				// has a Visual child with the sprite.
				for (int i = 0; i < 5; i++)
				{
					roots[i] = Game.Put("Root" + (i + 1), 2 * i - 4, 2, typeof(TouchDispatcher), typeof(BoxCollider2D), typeof(Sorting), typeof(Root));
					roots[i].GetComponent<Root>().root = Game.Child(roots[i], "Visual", typeof(SpriteRenderer));
				}
				boar.roots = roots;
			});
			var animator = boar.GetComponent<Animator>();
			// In Boar_Tap a tap is ignored. In Boar_idle1 the same tap gives Tap.
			animator.Play("Boar_Tap");
			EngineHost.Tap(boar.transform.position);
			Assert.False(animator.GetBool("Tap"));
			animator.Play("Boar_idle1");
			EngineHost.Tap(boar.transform.position);
			Assert.True(animator.GetBool("Tap"));

			// Root i + 1 is tapped and the boar must walk with Walk1 to Walk5. Its DeleteRoot
			// event hides that root's visual and turns off its collider.
			for (int i = 0; i < 5; i++)
			{
				EngineHost.Tap(roots[i].transform.position);
				Assert.True(animator.GetBool("Walk" + (i + 1)));
				// The tapped root's sorting layer must become Animals.
				Assert.Equal("Animals", roots[i].GetComponent<SpriteRenderer>().sortingLayerName);
				// While Boar_Walk plays, a tap on the next root must not start Walk(i + 2).
				animator.Play("Boar_Walk");
				// A root touched while the boar walks is not taken.
				if (i < 4)
				{
					EngineHost.Tap(roots[i + 1].transform.position);
					Assert.False(animator.GetBool("Walk" + (i + 2)));
				}
				Game.Clip(boar, "DeleteRoot");
				Assert.False(roots[i].GetComponent<Root>().root.activeSelf || roots[i].GetComponent<Collider2D>().enabled);
				// Removing a root must leave the following root's visual active. Joy comes only
				// with the fifth root.
				Assert.True(i == 4 || roots[i + 1].GetComponent<Root>().root.activeSelf);
				Assert.Equal(i == 4, animator.GetBool("Joy"));
				animator.Play("Boar_Idle2");
			}
			// After CallExitScene, 2.1 seconds of running are expected to mark RootBoar complete.
			boar.SendMessage("CallExitScene");
			Host.Run(2.1f);
			Assert.True(GameManager.Instance.CheckLevelIsComplete("RootBoar"));
		}

		[Fact]
		public void TheBoarHitsTheOakAndThePigletEatsEachFallenAcornTillTheSceneExits()
		{
			Game.Start();
			AcornSceneController scene = null;
			Game.Play("Acorn", () =>
			{
				Game.Hints();
				var oak = Game.Put("Oak", 0, 3, typeof(Animator));
				// The trunk touch fires the oak's Tap, as its AcornTap parameter says.
				Game.Put("Trunk", 0, 1, typeof(TouchDispatcher), typeof(BoxCollider2D), typeof(AcornTap)).GetComponent<AcornTap>().parameter = "Tap";
				scene = new GameObject("Scene", typeof(AcornSceneController)).GetComponent<AcornSceneController>();
				scene.boar = Game.Put("Boar", -5, -3, typeof(Animator), typeof(TouchDispatcher), typeof(ObjectController), typeof(BoxCollider2D), typeof(BoarAcornController)).GetComponent<BoarAcornController>();
				scene.boar.oakAnimator = oak.GetComponent<Animator>();
				scene.boar.owl = Game.Put("Owl", 3, 4, typeof(Animator), typeof(ClickObject)).GetComponent<ClickObject>();
				scene.boar.frog = Game.Put("Frog", 5, -4, typeof(Animator), typeof(ClickObject)).GetComponent<ClickObject>();
				scene.piglet = Game.Put("Piglet", 5, -2, typeof(Animator), typeof(TouchDispatcher), typeof(ObjectController), typeof(BoxCollider2D), typeof(PigletController)).GetComponent<PigletController>();
				scene.acorns = new AcornController[3];
				for (int i = 0; i < 3; i++)
				{
					var acorn = scene.acorns[i] = Game.Put("Acorn" + i, 2 * i - 2, -1, typeof(Animator), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(TouchDispatcher), typeof(ObjectController), typeof(AcornController)).GetComponent<AcornController>();
					acorn.animator = acorn.GetComponent<Animator>();
					acorn.oakAcorn = Game.Child(oak, "OakAcorn" + i, typeof(SpriteRenderer));
					// The ids run 1 to 3, so the piglet's walk parameters are Walk1 to Walk3.
					acorn.id = i + 1;
				}
			});
			var boar = scene.boar.GetComponent<Animator>();
			var oakAnimator = scene.boar.oakAnimator;
			var piglet = scene.piglet.GetComponent<Animator>();
			EngineHost.Tap(new Vector3(0, 1, 0));
			Assert.True(oakAnimator.GetBool("Tap"));
			scene.boar.owl.GetComponent<Animator>().Play("Stay");
			boar.Play("Boar_idle1");

			// Three rounds, one per acorn. A boar hit shakes the oak, plays the owl's Action2 and
			// drops that acorn from the tree.
			for (int i = 0; i < 3; i++)
			{
				var acorn = scene.acorns[i];
				EngineHost.Tap(boar.transform.position);
				Assert.True(boar.GetBool("Hit"));
				// Cleared so that the tap made while the acorn waits can be shown to give no Hit.
				boar.ResetTrigger("Hit");
				Game.Clip(scene.boar, "OakShake");
				Assert.True(oakAnimator.GetBool("Shake"));
				Assert.True(scene.boar.owl.GetComponent<Animator>().GetBool("Action2"));
				Assert.True(acorn.animator.GetBool("Fall"));
				Assert.False(acorn.oakAcorn.GetComponent<Renderer>().enabled);
				// While the acorn waits, a tap on the boar plays Tap, and the acorn takes taps after its fall only.
				EngineHost.Tap(boar.transform.position);
				Assert.False(boar.GetBool("Hit"));
				Assert.True(boar.GetBool("Tap"));
				boar.ResetTrigger("Tap");
				// The acorn ignores taps until its EndFall event. After it, a tap sends the piglet
				// walking to it.
				EngineHost.Tap(acorn.transform.position);
				Assert.False(piglet.GetBool("Walk" + acorn.id));
				Game.Clip(acorn, "EndFall");
				EngineHost.Tap(acorn.transform.position);
				Assert.True(piglet.GetBool("Walk" + acorn.id));
				Game.Clip(scene.piglet, "Eat");
				Game.Clip(scene.piglet, "Endwalk");
				EngineHost.Step();
				// Compared with Unity's == so that a destroyed acorn counts as null.
				Assert.True(acorn == null);
				Assert.Equal(i == 2, piglet.GetBool("Joy"));
			}
			// Once all three acorns are eaten, a tap on the boar gives no Hit. After 2.1 seconds
			// Acorn is expected to be complete.
			EngineHost.Tap(boar.transform.position);
			Assert.False(boar.GetBool("Hit"));
			Host.Run(2.1f);
			Assert.True(GameManager.Instance.CheckLevelIsComplete("Acorn"));
		}
	}
}
