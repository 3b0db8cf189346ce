/*
 * Plays four of the bear's levels (Fruit, beehive, river and den) in the test host, each built in
 * code by a static scene method that Game.Play runs. Input comes as taps and drags through
 * EngineHost, and time passes with Host.Run. Animation events are played by name with Game.Clip,
 * and trigger contacts are sent with SendMessage, so each engine step happens in an explicit
 * order. Assertions read animator parameters, and Game.Fired reports whether a named parameter was
 * fired on an object. Each level has one test that plays it through to Game.End and one that
 * checks the inputs the level must ignore.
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
	/// The bear's levels through their own controllers: taps and drags through TouchController,
	/// clip events and contacts sent as the engine would.
	/// </summary>
	public class BearLevelTests : HostTest
	{
		/// <summary>
		/// Builds the Fruit level: the bear with its basket, a drop target on layer 9 (the layer
		/// the beaver's dam collider also gets), and one berry under one branch for each of
		/// fruit.berryCount. Berry i sits at x = 1.2i - 5 with its branch 1.5 higher, so Berry8 is
		/// at (4.6, 1) and Branch8 at (4.6, 2.5).
		/// </summary>
		static void FruitScene()
		{
			new GameObject("Events", typeof(DragEvent), typeof(EmotionsEvent));
			Game.Hints("Find", "Move");
			var bear = Game.Actor("Bear", new Vector3(-5, -3), typeof(BearFruitController)).GetComponent<BearFruitController>();
			bear.basketPart = Game.Put("BasketPart", Vector3.zero, typeof(SpriteRenderer));
			bear.basketTouch = Game.Put("Basket", new Vector3(3, -3), typeof(BoxCollider2D), typeof(TouchDispatcher), typeof(BasketController));
			var drop = Game.Put("DamCollider", new Vector3(0, -3), typeof(BoxCollider2D));
			drop.layer = 9;
			var fruit = new GameObject("Fruit").AddComponent<FruitController>();
			fruit.bear = bear;
			fruit.completeTarget = drop.transform;
			for (int i = 0; i < fruit.berryCount; i++)
			{
				var berry = Game.Put("Berry" + i, new Vector3(i * 1.2f - 5, 1), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(TouchDispatcher), typeof(BranchDrag), typeof(BerryController));
				berry.GetComponent<BranchDrag>().endPos = drop.transform;
				// Each berry's BranchDrag starts disabled. In the tests a berry moves only after
				// its branch has been opened once the bear's StartEnd clip has played.
				berry.GetComponent<BranchDrag>().enabled = false;
				var branch = Game.Actor("Branch" + i, new Vector3(i * 1.2f - 5, 2.5f), typeof(BranchBerryController)).GetComponent<BranchBerryController>();
				branch.berry = berry.GetComponent<BerryController>();
				branch.berryThis = Game.Child(branch.gameObject, "BerryThis", typeof(SpriteRenderer));
			}
		}

		[Fact]
		public void FruitBerriesFromTheOpenedBranchesFillTheBasketToTheBearsJoy()
		{
			var manager = Game.Start();
			Game.Play("Fruit", FruitScene);
			var bear = GameObject.Find("Bear");
			// StartEnd ends the bear's intro. The next test shows that taps made before it are not
			// answered.
			Game.Clip(bear, "StartEnd");
			EngineHost.Tap(bear.transform.position);
			Assert.True(Game.Fired(bear, "Tap"));
			// Puts animator layer 2 in Basket.New State before the basket tap is checked.
			bear.GetComponent<Animator>().Play("Basket.New State", 2);
			EngineHost.Tap(GameObject.Find("Basket").transform.position);
			Assert.True(Game.Fired(bear, "Basket"));

			var drop = GameObject.Find("DamCollider").transform.position;
			// Nine rounds, one per branch Branch0 to Branch8, which assumes berryCount is 9.
			// Tapping a branch opens it, and its OpenEnd makes the bear play Success. Dropping the
			// berry then closes that branch.
			for (int i = 0; i < 9; i++)
			{
				var branch = GameObject.Find("Branch" + i);
				EngineHost.Tap(branch.transform.position);
				Assert.True(Game.Fired(branch, "Open"));
				Game.Clip(branch, "OpenEnd");
				Assert.True(Game.Fired(bear, "Success"));
				EngineHost.Drag(GameObject.Find("Berry" + i).transform.position, drop);
				// Half a second lets the dropped berry come to rest before the branch is checked.
				Host.Run(0.5f);
				Assert.True(branch.GetComponent<Animator>().GetBool("CloseBool"));
				// Joy is expected only when i is 8, the ninth berry, and must stay false after
				// each of the first eight.
				Assert.Equal(i == 8, bear.GetComponent<Animator>().GetBool("Joy"));
			}
			Game.End("Fruit", bear);
		}

		[Fact]
		public void FruitIgnoresTheBearBeforeItsIntroABerryOffTheBasketAndAnEmptyBranch()
		{
			Game.Start();
			Game.Play("Fruit", FruitScene);
			var bear = GameObject.Find("Bear");
			var branch = GameObject.Find("Branch0");
			var berry = GameObject.Find("Berry0").transform;
			var start = berry.position;
			// Both taps come before StartEnd, so neither the bear nor the branch may respond.
			EngineHost.Tap(bear.transform.position);
			EngineHost.Tap(branch.transform.position);
			Game.Clip(branch, "OpenEnd");
			// The single | evaluates both Fired calls even when the first is true, so both names
			// are checked.
			Assert.False(Game.Fired(bear, "Tap") | Game.Fired(bear, "Success"));

			// A two-unit drag that misses the drop target must leave the berry at its start and
			// the branch open.
			EngineHost.Drag(start, start + Vector3.down * 2);
			Host.Run(0.5f);
			Assert.Equal(start, berry.position);
			Assert.False(branch.GetComponent<Animator>().GetBool("CloseBool"));

			// After the intro the berry is dropped on the target and the branch is closed. Opening
			// the same branch again then finds no berry, so the bear must play Empty, not Success
			// or Joy.
			Game.Clip(bear, "StartEnd");
			EngineHost.Drag(start, GameObject.Find("DamCollider").transform.position);
			Game.Clip(branch, "CloseEnd");
			EngineHost.Tap(branch.transform.position);
			Game.Clip(branch, "OpenEnd");
			Assert.True(Game.Fired(bear, "Empty"));
			Assert.False(Game.Fired(bear, "Success") | Game.Fired(bear, "Joy"));
		}

		/// <summary>
		/// Builds the beehive level: a hive that spawns Bee prefab copies at its own transform,
		/// honey that drops Blob prefab copies, a jar with two stage sprites and a splash, and the
		/// bear wired to the hive and honey.
		/// </summary>
		static void BeehiveScene()
		{
			Game.Hints("Jump", "Attack");
			Game.Put("min", new Vector3(-4, 0));
			Game.Put("max", new Vector3(4, 4));
			var attack = Game.Put("AttackPoint", new Vector3(-5, -1));
			var hive = Game.Put("Beehive", new Vector3(0, 3), typeof(BeeHive_Controller)).GetComponent<BeeHive_Controller>();
			hive.spawnPoint = hive.completeTarget = hive.transform;
			// Each bee also has a BeeTouch child that forwards touches to its
			// RandomBezierController.
			hive.bee = EngineHost.Prefab("Bee", typeof(AudioSource), typeof(CircleCollider2D), typeof(TouchDispatcher), typeof(Animator), typeof(ObjectController), typeof(FlipFromDirection), typeof(RandomBezierController));
			var bee = hive.bee.GetComponent<RandomBezierController>();
			bee.animator = bee.GetComponent<Animator>();
			bee.fly = new[] { AudioClip.Create("fly", 1, 1, 1, false) };
			bee.GetComponent<FlipFromDirection>().lookAt = false;
			Game.Child(hive.bee, "BeeTouch", typeof(CircleCollider2D), typeof(TouchDispatcher), typeof(BeeTouch)).GetComponent<BeeTouch>().bee = bee;
			var honey = Game.Put("Honey", new Vector3(0, 2), typeof(SpriteRenderer), typeof(HoneyController)).GetComponent<HoneyController>();
			honey.blob = EngineHost.Prefab("Blob", typeof(Animator), typeof(ObjectController), typeof(Blob));
			honey.blob.GetComponent<Blob>().animator = honey.blob.GetComponent<Animator>();
			var jar = Game.Put("Jar", new Vector3(3, -3), typeof(SpriteRenderer), typeof(HoneyJar)).GetComponent<HoneyJar>();
			// The jar's sprites are named low and full. The full run expects full after the
			// thirteenth blob.
			jar.stageSprite = new[] { new Sprite { name = "low" }, new Sprite { name = "full" } };
			jar.vsplesk = new HoneyJar.Vsplesk { obj = Game.Put("Splash", new Vector3(3, -5), typeof(Animator), typeof(ObjectController), typeof(HoneyCollision)), posY = new[] { -2f, -1f } };
			var bear = Game.Actor("Bear_Beehive", new Vector3(-5, -3, 1), typeof(Bear_BeeHiveController)).GetComponent<Bear_BeeHiveController>();
			bear.beehive = hive;
			bear.honey = honey;
			// The bear's collider shares AttackPoint's x and y and sits one unit deeper in z. It
			// is tagged Collider and is also used as the bear's yleyCollider.
			bear.bearCollider = Game.Put("BearCollider", attack.transform.position + Vector3.forward, typeof(CircleCollider2D));
			bear.bearCollider.tag = "Collider";
			bear.yleyCollider = bear.bearCollider.GetComponent<CircleCollider2D>();
		}

		// Runs until a bee sets out to attack the bear on the hive, plays its attack clip and lets
		// it reach the bear.
		static GameObject Attacker()
		{
			var target = GameObject.Find("AttackPoint").transform.position;
			RandomBezierController bee = null;
			// Polls in 0.1-second steps up to 300 times, which is 30 seconds of game time, for a
			// bee whose Attack bool is set.
			for (int i = 0; i < 300 && bee == null; i++)
			{
				Host.Run(0.1f);
				bee = Object.FindObjectsOfType<RandomBezierController>().FirstOrDefault(b => b.animator.GetBool("Attack"));
			}
			Game.Clip(bee.gameObject, "StartAttack");
			// Gives that bee up to another 30 seconds to arrive exactly at AttackPoint.
			for (int i = 0; i < 300 && bee.transform.position != target; i++)
			{
				Host.Run(0.1f);
			}
			// The contact the engine would report when the bee touches the bear is sent by hand.
			// The Ukus bool must be set after it.
			bee.SendMessage("OnTriggerEnter2D", GameObject.Find("BearCollider").GetComponent<Collider2D>());
			Assert.True(bee.animator.GetBool("Ukus"));
			return bee.gameObject;
		}

		[Fact]
		public void BeehiveHoneyBlobsFillTheJarWhileBeesStingAndATapDrivesOneOff()
		{
			// Static: a world left in the middle of an attack keeps it set.
			RandomBezierController.attack = false;
			// Seed 3 makes the spawning and choice of attacking bee repeat from run to run.
			Random.InitState(3);
			var manager = Game.Start();
			Game.Play("beehive", BeehiveScene);
			var bear = GameObject.Find("Bear_Beehive");
			EngineHost.Tap(bear.transform.position);
			Assert.True(Game.Fired(bear, "Jump"));
			// Two CreatBee events and two seconds of running are expected to leave five bees.
			Game.Clip(bear, "CreatBee");
			Game.Clip(bear, "CreatBee");
			Host.Run(2f);
			Assert.Equal(5, Object.FindObjectsOfType<RandomBezierController>().Length);

			// The first attacker is left alone. Within 2.1 seconds the bear plays LetGo.
			Attacker();
			Host.Run(2.1f);
			Assert.True(Game.Fired(bear, "LetGo"));
			EngineHost.Tap(bear.transform.position);
			Assert.True(Game.Fired(bear, "Jump"));
			// The second attacker is tapped. That must detach it from its parent and stop the
			// LetGo.
			var bee = Attacker();
			EngineHost.Tap(bee.transform.position);
			Assert.Null(bee.transform.parent);
			Host.Run(2.1f);
			Assert.False(Game.Fired(bear, "LetGo"));

			// Thirteen blobs. In each round AddHoney is played until a Blob exists, then EndFall
			// is played on that blob. Joy must fire at i = 13 and at no earlier round.
			for (int i = 1; i <= 13; i++)
			{
				while (Object.FindObjectOfType<Blob>() == null)
				{
					Game.Clip(bear, "AddHoney");
				}
				Host.Run(0.1f);
				Game.Clip(Object.FindObjectOfType<Blob>().gameObject, "EndFall");
				Host.Run(0.1f);
				Assert.Equal(i == 13, Game.Fired(bear, "Joy"));
			}
			Assert.Equal("full", GameObject.Find("Jar").GetComponent<SpriteRenderer>().sprite.name);
			EngineHost.Tap(bear.transform.position);
			Assert.True(Game.Fired(bear, "Tap"));
			Game.End("beehive", bear);
		}

		[Fact]
		public void BeehiveIgnoresTapsDuringTheJumpAndSplashesDuringTheSplash()
		{
			Game.Start();
			Game.Play("beehive", BeehiveScene);
			var bear = GameObject.Find("Bear_Beehive");
			EngineHost.Tap(bear.transform.position);
			// This unchecked Fired call is made so that the check after the second tap concerns
			// only that tap.
			Game.Fired(bear, "Jump");
			EngineHost.Tap(bear.transform.position);
			Assert.False(Game.Fired(bear, "Jump"));

			var splash = GameObject.Find("Splash");
			// BearCollider serves here only as some Collider2D to hand to the splash.
			var blob = GameObject.Find("BearCollider").GetComponent<Collider2D>();
			splash.SendMessage("OnTriggerEnter2D", blob);
			Assert.True(Game.Fired(splash, "Vsplesk"));
			splash.SendMessage("OnTriggerEnter2D", blob);
			Assert.False(Game.Fired(splash, "Vsplesk"));
			// Only after EndVsplesk does the splash answer a contact again.
			Game.Clip(splash, "EndVsplesk");
			splash.SendMessage("OnTriggerEnter2D", blob);
			Assert.True(Game.Fired(splash, "Vsplesk"));
		}

		/// <summary>
		/// Builds the river level: a bear with a hoop collider, a bucket that is also the complete
		/// target, and river.fishCount fish sharing one Bubbles particle system. Fish i is placed
		/// at x = 1.5i - 3, so Fish5 is at x = 4.5.
		/// </summary>
		static void RiverScene()
		{
			Game.Hints("Fishing");
			var bear = Game.Actor("Bear_river", new Vector3(-5, -3), typeof(BeerControllerRiver)).GetComponent<BeerControllerRiver>();
			bear.hoopCollider = Game.Put("hoopCollider", new Vector3(-5, -1, 1), typeof(BoxCollider2D)).GetComponent<Collider2D>();
			var river = new GameObject("River").AddComponent<StartRiver>();
			river.beer = bear;
			river.waveBucket = Game.Put("WaveBucket", new Vector3(5, -3), typeof(Animator));
			river.completeTarget = river.waveBucket.transform;
			var bubbles = EngineHost.Prefab("Bubbles", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			river.fishes = new FishController[river.fishCount];
			for (int i = 0; i < river.fishCount; i++)
			{
				var fish = Game.Put("Fish" + i, new Vector3(i * 1.5f - 3, 0), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(TouchDispatcher), typeof(Animator), typeof(Sorting), typeof(ObjectController), typeof(FishController));
				river.fishes[i] = fish.GetComponent<FishController>();
				river.fishes[i].index = i;
				river.fishes[i].bubl = bubbles;
				river.fishes[i].bublTransform = fish.transform;
			}
		}

		/// <summary>
		/// Taps the bear to start fishing, then lands six fish one by one. After each fish,
		/// river.end must be true only for the sixth.
		/// </summary>
		[Fact]
		public void RiverFishCaughtInTheHoopGoToTheBucketToTheBearsJoy()
		{
			var manager = Game.Start();
			Game.Play("river", RiverScene);
			var bear = GameObject.Find("Bear_river");
			var hoop = GameObject.Find("hoopCollider").GetComponent<Collider2D>();
			var river = Object.FindObjectOfType<StartRiver>();
			EngineHost.Tap(bear.transform.position);
			Assert.True(Game.Fired(bear, "Action1"));
			for (int i = 0; i < 6; i++)
			{
				var fish = GameObject.Find("Fish" + i);
				EngineHost.Tap(fish.transform.position);
				Assert.True(Game.Fired(fish, "Action"));
				// The hoop contact is what catches the fish. The bear plays Action2 and the fish's
				// renderer is turned off.
				fish.SendMessage("OnTriggerEnter2D", hoop);
				Assert.True(Game.Fired(bear, "Action2"));
				Assert.False(fish.GetComponent<Renderer>().enabled);
				Game.Clip(bear, "FishPut");
				Assert.True(Game.Fired(fish, "Put"));
				Game.Clip(fish, "PutInBucket");
				Assert.True(Game.Fired(river.waveBucket, "Play"));
				Host.Run(0.1f);
				// Unity's overloaded == is true for a destroyed object. Assert.Null would test
				// only the raw reference.
				Assert.True(fish == null);
				Assert.Equal(i == 5, river.end);
			}
			Assert.True(Game.Fired(bear, "Joy"));
			EngineHost.Tap(bear.transform.position);
			Assert.True(Game.Fired(bear, "Tap"));
			Game.End("river", bear);
		}

		[Fact]
		public void RiverTiresTheBearOfQuickActionsAndIgnoresTapsOnAJumpingFish()
		{
			Game.Start();
			Game.Play("river", RiverScene);
			var bear = GameObject.Find("Bear_river");
			// Six ActionEnd/ActionStart pairs. Fatigue stays false before each pair and is set
			// after the sixth.
			for (int i = 1; i <= 6; i++)
			{
				Assert.False(bear.GetComponent<Animator>().GetBool("Fatigue"));
				Game.Clip(bear, "ActionEnd");
				Game.Clip(bear, "ActionStart");
			}
			Assert.True(Game.Fired(bear, "Fatigue"));
			EngineHost.Tap(bear.transform.position);
			Assert.False(Game.Fired(bear, "Action1"));
			Game.Clip(bear, "FatigueEnd");
			EngineHost.Tap(bear.transform.position);
			Assert.True(Game.Fired(bear, "Action1"));

			// While Fish0 jumps, a tap on it gets no Action, a SetJumpFish on Fish1 gets no Jump,
			// and a contact with Fish1 (not the hoop) does not make the bear play Action2.
			var fish = GameObject.Find("Fish0");
			var other = GameObject.Find("Fish1");
			Game.Clip(fish, "SetJumpFish");
			Assert.True(Game.Fired(fish, "Jump"));
			EngineHost.Tap(fish.transform.position);
			Assert.False(Game.Fired(fish, "Action"));
			Game.Clip(other, "SetJumpFish");
			Assert.False(Game.Fired(other, "Jump"));
			fish.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
			Assert.False(Game.Fired(bear, "Action2"));
		}

		/// <summary>
		/// Builds the den: a SpriteSwitchEvent holder, a window whose animator holds the Night
		/// float, the lamp touch target and the birdwatch ClickObject.
		/// </summary>
		static void DenScene()
		{
			Game.Hints("Lamp");
			new GameObject("Switch", typeof(SpriteSwitchEvent));
			Game.Put("Window", Vector3.zero, typeof(Animator), typeof(NightClickObject));
			var bear = Game.Actor("Bear", new Vector3(-3, -2), typeof(BearDenController)).GetComponent<BearDenController>();
			bear.lampTap = Game.Put("Lamp", new Vector3(3, 1), typeof(BoxCollider2D), typeof(TouchDispatcher));
			bear.birdwatch = Game.Put("Birdwatch", new Vector3(0, 3), typeof(Animator), typeof(BoxCollider2D), typeof(TouchDispatcher), typeof(ClickObject));
		}

		[Fact]
		public void DenTheFirstTapArmsTheLampThenNightAndTheSleepingBearWakesToTaps()
		{
			var manager = Game.Start();
			Game.Play("den", DenScene);
			var bear = GameObject.Find("Bear");
			var lamp = GameObject.Find("Lamp").transform.position;
			var bird = GameObject.Find("Birdwatch");
			// The first tap on the bear gives Action. After that, a lamp tap gives Lamp and no
			// further Action.
			EngineHost.Tap(bear.transform.position);
			Assert.True(Game.Fired(bear, "Action"));
			EngineHost.Tap(lamp);
			Assert.True(Game.Fired(bear, "Lamp"));
			Assert.False(Game.Fired(bear, "Action"));
			Game.Clip(bear, "SetNight");
			Assert.Equal(1f, GameObject.Find("Window").GetComponent<Animator>().GetFloat("Night"));

			// In Base.bear_sleep a tap wakes the bear with SleepTap. Tapping the birdwatch while
			// it is in Base.Stay does the same about a second later.
			bear.GetComponent<Animator>().Play("Base.bear_sleep");
			EngineHost.Tap(bear.transform.position);
			Assert.True(Game.Fired(bear, "SleepTap"));
			bird.GetComponent<Animator>().Play("Base.Stay");
			EngineHost.Tap(bird.transform.position);
			Assert.True(Game.Fired(bird, "Action"));
			Host.Run(1.1f);
			Assert.True(Game.Fired(bear, "SleepTap"));
			Game.End("den", bear);
		}

		[Fact]
		public void DenTheBirdwatchWakesTheBearOnlyOnceArmedAndLampTapsWaitForTheirClip()
		{
			Game.Start();
			Game.Play("den", DenScene);
			var bear = GameObject.Find("Bear");
			var lamp = GameObject.Find("Lamp").transform.position;
			var bird = GameObject.Find("Birdwatch");
			// The bear has not been tapped yet, so waking by the birdwatch has not been armed and
			// no SleepTap may follow.
			bear.GetComponent<Animator>().Play("Base.bear_sleep");
			bird.GetComponent<Animator>().Play("Base.Stay");
			EngineHost.Tap(bird.transform.position);
			Host.Run(1.1f);
			Assert.False(Game.Fired(bear, "SleepTap"));

			// A lamp tap before the bear's first tap gives no Lamp. Nor does one made while layer
			// 1 plays Lamp.lamp_tap.
			EngineHost.Tap(lamp);
			Assert.False(Game.Fired(bear, "Lamp"));
			bear.GetComponent<Animator>().Play("Lamp.lamp_tap", 1);
			EngineHost.Tap(lamp);
			Assert.False(Game.Fired(bear, "Lamp"));
		}
	}
}
