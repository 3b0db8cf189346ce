/*
 * Builds the night-forest and den levels in code and plays them through the host. Hedgehog
 * triggers are checked with Game.Fired, which reads a trigger and then resets it, so a later check
 * sees only new firings. Point makes a spawn point with one draggable caterpillar per colour.
 * NightForestScene ties two such points, a dam collider and the hedgehog to a
 * NightForestController, whose static currentColor the tests read. HedgehogDenScene wires a lamp,
 * a bat, an oak and a window to the hedgehog's den controller; where a controller reacts to a
 * clip's state, the test plays that state first.
 */
using System;
using System.Linq;
using Forestry.Example;
using Forestry.Scenes;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Forestry.Tests
{
	/// <summary>
	/// The hedgehog's levels through their own controllers: taps and drags through TouchController,
	/// clip events sent as the engine would.
	/// </summary>
	public class HedgehogLevelTests : HostTest
	{
		/// <summary>
		/// The colours are also the names of the Help contexts, which lets help.currentContext be
		/// compared with currentColor directly.
		/// </summary>
		static readonly string[] colors = { "Red", "Green", "Blue" };

		// A spawn point with a caterpillar of each colour.
		static CaterpillerSpawn.CaterpillerSpawnPoint Point(string name, float x)
		{
			// All three caterpillars of one point start at (x, 2), and each carries both
			// BranchDrag and CaterllarDrag; color and animator are filled in by hand.
			var point = new CaterpillerSpawn.CaterpillerSpawnPoint { name = name };
			point.cat = colors.Select(c =>
			{
				var go = EngineHost.Prefab(c, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(TouchDispatcher), typeof(Animator), typeof(BranchDrag), typeof(CaterllarDrag));
				go.transform.position = new Vector3(x, 2);
				var cat = go.GetComponent<CaterllarDrag>();
				cat.color = c;
				cat.animator = cat.GetComponent<Animator>();
				return cat;
			}).ToArray();
			return point;
		}

		/// <summary>
		/// Help gets one context per colour plus Help. Ground, Out, MoveLeft and MoveRight are bare
		/// transforms at fixed points below the play area.
		/// </summary>
		static void NightForestScene()
		{
			Game.Hints(colors.Concat(new[] { "Help" }).ToArray());
			new GameObject("Events", typeof(DragEvent), typeof(AudioClipManager));
			Game.Put("Ground", new Vector3(0, -3));
			Game.Put("Out", new Vector3(0, -4));
			Game.Put("MoveLeft", new Vector3(-6, -3));
			Game.Put("MoveRight", new Vector3(6, -3));
			// The layer-9 dam serves as the spawn's endPos, the hedgehog's damCollider and the
			// controller's completeTarget, so caterpillars are fed by dropping them on its
			// position.
			var dam = Game.Put("DamCollider", Vector3.zero, typeof(BoxCollider2D));
			dam.layer = 9;
			var spawn = new GameObject("Spawn").AddComponent<CaterpillerSpawn>();
			spawn.endPos = dam.transform;
			spawn.points = new[] { Point("Left", -3), Point("Right", 3) };
			var hedgehog = Game.Actor("Hedgehog", new Vector3(0, -2), typeof(HedgehogNForestController));
			// The hedgehog's animator is put in Hedgehog_Idle_1 before the first frame runs.
			hedgehog.GetComponent<Animator>().Play("Base.Hedgehog_Idle_1");
			hedgehog.GetComponent<HedgehogNForestController>().damCollider = dam;
			var night = new GameObject("NightForest").AddComponent<NightForestController>();
			night.hedgehog = hedgehog.GetComponent<HedgehogNForestController>();
			night.completeTarget = dam.transform;
		}

		/// <summary>
		/// Ten rounds: wait 1.5 s for a colour, check the hint shows it, and drop a caterpillar of
		/// that colour on the dam. Correct is expected at once, the caterpillar gone 0.2 s later,
		/// and Joy on the tenth round only.
		/// </summary>
		[Fact]
		public void NightForestTenCaterpillarsOfTheHintedColourFeedTheHedgehogToItsJoy()
		{
			// A fixed seed makes the colour draws the same on every run.
			Random.InitState(5);
			var manager = Game.Start();
			Game.Play("NightForest", NightForestScene);
			var hedgehog = GameObject.Find("Hedgehog");
			var help = Object.FindObjectOfType<Help>();
			var dam = GameObject.Find("DamCollider").transform.position;
			for (int i = 1; i <= 10; i++)
			{
				Host.Run(1.5f);
				Assert.Equal(NightForestController.currentColor, help.currentContext);
				var cat = Object.FindObjectsOfType<CaterllarDrag>().First(c => c.color == NightForestController.currentColor);
				EngineHost.Drag(cat.transform.position, dam);
				Assert.True(Game.Fired(hedgehog, "Correct"));
				Host.Run(0.2f);
				// Unity's overloaded equality makes a destroyed object compare equal to null.
				Assert.True(cat == null);
				Assert.Equal(i == 10, Game.Fired(hedgehog, "Joy"));
			}
			// After the tenth, a tap on the hedgehog fires Tap, and then its last clip ends the
			// level.
			EngineHost.Tap(hedgehog.transform.position);
			Assert.True(Game.Fired(hedgehog, "Tap"));
			Game.End("NightForest", hedgehog);
		}

		[Fact]
		public void NightForestAWrongColourFallsCrawlsAwayAndIsReplacedAndTheRightOneKeepsTheHedgehogIdle()
		{
			// Seeded so that the two caterpillars come in two colours.
			Random.InitState(5);
			Game.Start();
			Game.Play("NightForest", NightForestScene);
			var hedgehog = GameObject.Find("Hedgehog");
			var animator = hedgehog.GetComponent<Animator>();
			var dam = GameObject.Find("DamCollider");
			var cats = Object.FindObjectsOfType<CaterllarDrag>();
			var wrong = cats.First(c => c.color != NightForestController.currentColor);
			var right = cats.First(c => c.color == NightForestController.currentColor);
			var place = wrong.transform.position;

			// After the wrong drop the test plays Hedgehog_Wrong_Idle_1 and expects End within 0.2
			// s, then restores Idle_1. By then the caterpillar has fallen below y -2; it is gone
			// after 8 s, and a new one stands at its old place.
			EngineHost.Drag(place, dam.transform.position);
			Assert.True(Game.Fired(hedgehog, "Wrong"));
			Assert.False(dam.GetComponent<Collider2D>().enabled);
			animator.Play("Base.Hedgehog_Wrong_Idle_1");
			Host.Run(0.2f);
			Assert.True(Game.Fired(hedgehog, "End"));
			animator.Play("Base.Hedgehog_Idle_1");
			Assert.True(wrong.transform.position.y < -2);
			Host.Run(8f);
			Assert.True(wrong == null);
			Assert.Contains(Object.FindObjectsOfType<CaterllarDrag>(), c => c != right && c.transform.position == place);

			// The right caterpillar is only touched: two frames later Correct is set but End is
			// not. End follows one frame after the wrong-idle state is played.
			EngineHost.Touch(TouchPhase.Began, Camera.main.WorldToScreenPoint(right.transform.position));
			EngineHost.Step();
			EngineHost.Step();
			Assert.True(Game.Fired(hedgehog, "Correct"));
			Assert.False(Game.Fired(hedgehog, "End"));
			animator.Play("Base.Hedgehog_Wrong_Idle_1");
			EngineHost.Step();
			Assert.True(Game.Fired(hedgehog, "End"));
		}

		/// <summary>
		/// The lamp holds the bat and oak it drives, and the hedgehog's controller gets the lamp's
		/// collider.
		/// </summary>
		static void HedgehogDenScene()
		{
			Game.Hints("Sleep", "Lamp");
			new GameObject("Switch", typeof(SpriteSwitchEvent));
			Game.Put("Window", Vector3.zero, typeof(Animator), typeof(NightClickObject));
			var lamp = Game.Put("Lamp", new Vector3(3, 0), typeof(BoxCollider2D), typeof(TouchDispatcher), typeof(LampController)).GetComponent<LampController>();
			lamp.Bat = Game.Put("Bat", new Vector3(3, 3), typeof(Animator), typeof(ClickObject)).GetComponent<ClickObject>();
			lamp.oakAnimator = Game.Put("Oak", new Vector3(-5, 3), typeof(Animator)).GetComponent<Animator>();
			Game.Actor("Hedgehog", new Vector3(-3, -2), typeof(HedgehogDenAnimatorController)).GetComponent<HedgehogDenAnimatorController>().lampCollider = lamp.GetComponent<BoxCollider2D>();
		}

		/// <summary>
		/// From Idle_Den_2 a tap sends the hedgehog to sleep. SetNight raises the window's Night to
		/// 1, Bad switches the hint to Lamp, and a tap while sleeping fires TapSleep. The first
		/// lamp tap, with the bat in Stay, fires the oak and the bat; the second sets Night back to
		/// 0.
		/// </summary>
		[Fact]
		public void HedgehogDenTheHedgehogSleepsTheNightFallsAndTheLampSwitchesDayAndNight()
		{
			var manager = Game.Start();
			Game.Play("HedgehogDen", HedgehogDenScene);
			var hedgehog = GameObject.Find("Hedgehog");
			var lamp = GameObject.Find("Lamp").transform.position;
			var night = GameObject.Find("Window").GetComponent<Animator>();
			hedgehog.GetComponent<Animator>().Play("Base.Hangehog_Idle_Den_2");
			EngineHost.Tap(hedgehog.transform.position);
			// The single & makes both Fired calls run, so both triggers are checked and reset.
			Assert.True(Game.Fired(hedgehog, "Couch") & Game.Fired(hedgehog, "ToSleep"));
			Game.Clip(hedgehog, "SetNight");
			Assert.Equal(1f, night.GetFloat("Night"));
			Game.Clip(hedgehog, "Bad");
			Assert.Equal("Lamp", Object.FindObjectOfType<Help>().currentContext);
			hedgehog.GetComponent<Animator>().Play("Base.Hangehog_Sleep");
			EngineHost.Tap(hedgehog.transform.position);
			Assert.True(Game.Fired(hedgehog, "TapSleep"));

			GameObject.Find("Bat").GetComponent<Animator>().Play("Base.Stay");
			EngineHost.Tap(lamp);
			Assert.True(Game.Fired(GameObject.Find("Oak"), "Lamp") & Game.Fired(GameObject.Find("Bat"), "Action"));
			EngineHost.Tap(lamp);
			Assert.Equal(0f, night.GetFloat("Night"));
			Game.End("HedgehogDen", hedgehog);
		}

		/// <summary>
		/// Before bedtime a lamp tap does nothing. A tap in Idle_Den fires no ToSleep, one in
		/// Idle_Den_2 does, and a second tap right after does not.
		/// </summary>
		[Fact]
		public void HedgehogDenTheLampIsLockedUntilTheBedAndSleepComesOnceFromTheSecondIdle()
		{
			Game.Start();
			Game.Play("HedgehogDen", HedgehogDenScene);
			var hedgehog = GameObject.Find("Hedgehog");
			EngineHost.Tap(GameObject.Find("Lamp").transform.position);
			Assert.False(Game.Fired(GameObject.Find("Oak"), "Lamp"));
			hedgehog.GetComponent<Animator>().Play("Base.Hangehog_Idle_Den");
			EngineHost.Tap(hedgehog.transform.position);
			Assert.False(Game.Fired(hedgehog, "ToSleep"));
			hedgehog.GetComponent<Animator>().Play("Base.Hangehog_Idle_Den_2");
			EngineHost.Tap(hedgehog.transform.position);
			Assert.True(Game.Fired(hedgehog, "ToSleep"));
			EngineHost.Tap(hedgehog.transform.position);
			Assert.False(Game.Fired(hedgehog, "ToSleep"));
		}
	}
}
