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
		static GameObject Put(string name, Vector3 at, params Type[] components)
		{
			var go = new GameObject(name, components);
			go.transform.position = at;
			return go;
		}

		static GameObject Actor(string name, Vector3 at, Type controller)
		{
			return Put(name, at, typeof(Animator), typeof(BoxCollider2D), typeof(TouchDispatcher), typeof(ObjectController), controller);
		}

		// A clip's event, through the ObjectController on the clip's object.
		static void Clip(GameObject go, string e)
		{
			go.SendMessage("SetAnimationEvent", e);
		}

		// Whether the trigger is set; the animator's transition takes it.
		static bool Fired(GameObject go, string trigger)
		{
			var animator = go.GetComponent<Animator>();
			bool set = animator.GetBool(trigger);
			animator.ResetTrigger(trigger);
			return set;
		}

		static void Hints(params string[] names)
		{
			var help = new GameObject("Help").AddComponent<Help>();
			help.targetTransform = help.transform;
			help.helpPrefab = EngineHost.Prefab("Bubble", typeof(Animator), typeof(TouchDispatcher), typeof(BubleController));
			var bubble = help.helpPrefab.GetComponent<BubleController>();
			bubble.touch = bubble.GetComponent<TouchDispatcher>();
			bubble.context = bubble.transform;
			help.context = names.Select(n => new Help.HelpContext { name = n, prefab = EngineHost.Prefab(n) }).ToArray();
		}

		// The last clip of the level calls ObjectController.CallExitScene.
		static void End(GameManager manager, GameObject animal, string level)
		{
			animal.SendMessage("CallExitScene");
			Host.Run(2.1f);
			Assert.True(manager.CheckLevelIsComplete(level));
		}

		static void FruitScene()
		{
			new GameObject("Events", typeof(DragEvent), typeof(EmotionsEvent));
			Hints("Find", "Move");
			var bear = Actor("Bear", new Vector3(-5, -3), typeof(BearFruitController)).GetComponent<BearFruitController>();
			bear.basketPart = Put("BasketPart", Vector3.zero, typeof(SpriteRenderer));
			bear.basketTouch = Put("Basket", new Vector3(3, -3), typeof(BoxCollider2D), typeof(TouchDispatcher), typeof(BasketController));
			var drop = Put("DamCollider", new Vector3(0, -3), typeof(BoxCollider2D));
			drop.layer = 9;
			var fruit = new GameObject("Fruit").AddComponent<FruitController>();
			fruit.bear = bear;
			fruit.completeTarget = drop.transform;
			for (int i = 0; i < fruit.berryCount; i++)
			{
				var berry = Put("Berry" + i, new Vector3(i * 1.2f - 5, 1), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(TouchDispatcher), typeof(BranchDrag), typeof(BerryController));
				berry.GetComponent<BranchDrag>().endPos = drop.transform;
				berry.GetComponent<BranchDrag>().enabled = false;
				var branch = Actor("Branch" + i, new Vector3(i * 1.2f - 5, 2.5f), typeof(BranchBerryController)).GetComponent<BranchBerryController>();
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
			Clip(bear, "StartEnd");
			EngineHost.Tap(bear.transform.position);
			Assert.True(Fired(bear, "Tap"));
			bear.GetComponent<Animator>().Play("Basket.New State", 2);
			EngineHost.Tap(GameObject.Find("Basket").transform.position);
			Assert.True(Fired(bear, "Basket"));

			var drop = GameObject.Find("DamCollider").transform.position;
			for (int i = 0; i < 9; i++)
			{
				var branch = GameObject.Find("Branch" + i);
				EngineHost.Tap(branch.transform.position);
				Assert.True(Fired(branch, "Open"));
				Clip(branch, "OpenEnd");
				Assert.True(Fired(bear, "Success"));
				EngineHost.Drag(GameObject.Find("Berry" + i).transform.position, drop);
				Host.Run(0.5f);
				Assert.True(branch.GetComponent<Animator>().GetBool("CloseBool"));
				Assert.Equal(i == 8, bear.GetComponent<Animator>().GetBool("Joy"));
			}
			End(manager, bear, "Fruit");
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
			EngineHost.Tap(bear.transform.position);
			EngineHost.Tap(branch.transform.position);
			Clip(branch, "OpenEnd");
			Assert.False(Fired(bear, "Tap") | Fired(bear, "Success"));

			EngineHost.Drag(start, start + Vector3.down * 2);
			Host.Run(0.5f);
			Assert.Equal(start, berry.position);
			Assert.False(branch.GetComponent<Animator>().GetBool("CloseBool"));

			Clip(bear, "StartEnd");
			EngineHost.Drag(start, GameObject.Find("DamCollider").transform.position);
			Clip(branch, "CloseEnd");
			EngineHost.Tap(branch.transform.position);
			Clip(branch, "OpenEnd");
			Assert.True(Fired(bear, "Empty"));
			Assert.False(Fired(bear, "Success") | Fired(bear, "Joy"));
		}

		static void BeehiveScene()
		{
			Hints("Jump", "Attack");
			Put("min", new Vector3(-4, 0));
			Put("max", new Vector3(4, 4));
			var attack = Put("AttackPoint", new Vector3(-5, -1));
			var hive = Put("Beehive", new Vector3(0, 3), typeof(BeeHive_Controller)).GetComponent<BeeHive_Controller>();
			hive.spawnPoint = hive.completeTarget = hive.transform;
			hive.bee = EngineHost.Prefab("Bee", typeof(AudioSource), typeof(CircleCollider2D), typeof(TouchDispatcher), typeof(Animator), typeof(ObjectController), typeof(FlipFromDirection), typeof(RandomBezierController));
			var bee = hive.bee.GetComponent<RandomBezierController>();
			bee.animator = bee.GetComponent<Animator>();
			bee.fly = new[] { AudioClip.Create("fly", 1, 1, 1, false) };
			bee.GetComponent<FlipFromDirection>().lookAt = false;
			Game.Child(hive.bee, "BeeTouch", typeof(CircleCollider2D), typeof(TouchDispatcher), typeof(BeeTouch)).GetComponent<BeeTouch>().bee = bee;
			var honey = Put("Honey", new Vector3(0, 2), typeof(SpriteRenderer), typeof(HoneyController)).GetComponent<HoneyController>();
			honey.blob = EngineHost.Prefab("Blob", typeof(Animator), typeof(ObjectController), typeof(Blob));
			honey.blob.GetComponent<Blob>().animator = honey.blob.GetComponent<Animator>();
			var jar = Put("Jar", new Vector3(3, -3), typeof(SpriteRenderer), typeof(HoneyJar)).GetComponent<HoneyJar>();
			jar.stageSprite = new[] { new Sprite { name = "low" }, new Sprite { name = "full" } };
			jar.vsplesk = new HoneyJar.Vsplesk { obj = Put("Splash", new Vector3(3, -5), typeof(Animator), typeof(ObjectController), typeof(HoneyCollision)), posY = new[] { -2f, -1f } };
			var bear = Actor("Bear_Beehive", new Vector3(-5, -3, 1), typeof(Bear_BeeHiveController)).GetComponent<Bear_BeeHiveController>();
			bear.beehive = hive;
			bear.honey = honey;
			bear.bearCollider = Put("BearCollider", attack.transform.position + Vector3.forward, typeof(CircleCollider2D));
			bear.bearCollider.tag = "Collider";
			bear.yleyCollider = bear.bearCollider.GetComponent<CircleCollider2D>();
		}

		// Runs until a bee sets out to attack the bear on the hive, plays its attack clip and lets
		// it reach the bear.
		static GameObject Attacker()
		{
			var target = GameObject.Find("AttackPoint").transform.position;
			RandomBezierController bee = null;
			for (int i = 0; i < 300 && bee == null; i++)
			{
				Host.Run(0.1f);
				bee = Object.FindObjectsOfType<RandomBezierController>().FirstOrDefault(b => b.animator.GetBool("Attack"));
			}
			Clip(bee.gameObject, "StartAttack");
			for (int i = 0; i < 300 && bee.transform.position != target; i++)
			{
				Host.Run(0.1f);
			}
			bee.SendMessage("OnTriggerEnter2D", GameObject.Find("BearCollider").GetComponent<Collider2D>());
			Assert.True(bee.animator.GetBool("Ukus"));
			return bee.gameObject;
		}

		[Fact]
		public void BeehiveHoneyBlobsFillTheJarWhileBeesStingAndATapDrivesOneOff()
		{
			// Static: a world left in the middle of an attack keeps it set.
			RandomBezierController.attack = false;
			Random.InitState(3);
			var manager = Game.Start();
			Game.Play("beehive", BeehiveScene);
			var bear = GameObject.Find("Bear_Beehive");
			EngineHost.Tap(bear.transform.position);
			Assert.True(Fired(bear, "Jump"));
			Clip(bear, "CreatBee");
			Clip(bear, "CreatBee");
			Host.Run(2f);
			Assert.Equal(5, Object.FindObjectsOfType<RandomBezierController>().Length);

			Attacker();
			Host.Run(2.1f);
			Assert.True(Fired(bear, "LetGo"));
			EngineHost.Tap(bear.transform.position);
			Assert.True(Fired(bear, "Jump"));
			var bee = Attacker();
			EngineHost.Tap(bee.transform.position);
			Assert.Null(bee.transform.parent);
			Host.Run(2.1f);
			Assert.False(Fired(bear, "LetGo"));

			for (int i = 1; i <= 13; i++)
			{
				while (Object.FindObjectOfType<Blob>() == null)
				{
					Clip(bear, "AddHoney");
				}
				Host.Run(0.1f);
				Clip(Object.FindObjectOfType<Blob>().gameObject, "EndFall");
				Host.Run(0.1f);
				Assert.Equal(i == 13, Fired(bear, "Joy"));
			}
			Assert.Equal("full", GameObject.Find("Jar").GetComponent<SpriteRenderer>().sprite.name);
			EngineHost.Tap(bear.transform.position);
			Assert.True(Fired(bear, "Tap"));
			End(manager, bear, "beehive");
		}

		[Fact]
		public void BeehiveIgnoresTapsDuringTheJumpAndSplashesDuringTheSplash()
		{
			Game.Start();
			Game.Play("beehive", BeehiveScene);
			var bear = GameObject.Find("Bear_Beehive");
			EngineHost.Tap(bear.transform.position);
			Fired(bear, "Jump");
			EngineHost.Tap(bear.transform.position);
			Assert.False(Fired(bear, "Jump"));

			var splash = GameObject.Find("Splash");
			var blob = GameObject.Find("BearCollider").GetComponent<Collider2D>();
			splash.SendMessage("OnTriggerEnter2D", blob);
			Assert.True(Fired(splash, "Vsplesk"));
			splash.SendMessage("OnTriggerEnter2D", blob);
			Assert.False(Fired(splash, "Vsplesk"));
			Clip(splash, "EndVsplesk");
			splash.SendMessage("OnTriggerEnter2D", blob);
			Assert.True(Fired(splash, "Vsplesk"));
		}

		static void RiverScene()
		{
			Hints("Fishing");
			var bear = Actor("Bear_river", new Vector3(-5, -3), typeof(BeerControllerRiver)).GetComponent<BeerControllerRiver>();
			bear.hoopCollider = Put("hoopCollider", new Vector3(-5, -1, 1), typeof(BoxCollider2D)).GetComponent<Collider2D>();
			var river = new GameObject("River").AddComponent<StartRiver>();
			river.beer = bear;
			river.waveBucket = Put("WaveBucket", new Vector3(5, -3), typeof(Animator));
			river.completeTarget = river.waveBucket.transform;
			var bubbles = EngineHost.Prefab("Bubbles", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			river.fishes = new FishController[river.fishCount];
			for (int i = 0; i < river.fishCount; i++)
			{
				var fish = Put("Fish" + i, new Vector3(i * 1.5f - 3, 0), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(TouchDispatcher), typeof(Animator), typeof(Sorting), typeof(ObjectController), typeof(FishController));
				river.fishes[i] = fish.GetComponent<FishController>();
				river.fishes[i].index = i;
				river.fishes[i].bubl = bubbles;
				river.fishes[i].bublTransform = fish.transform;
			}
		}

		[Fact]
		public void RiverFishCaughtInTheHoopGoToTheBucketToTheBearsJoy()
		{
			var manager = Game.Start();
			Game.Play("river", RiverScene);
			var bear = GameObject.Find("Bear_river");
			var hoop = GameObject.Find("hoopCollider").GetComponent<Collider2D>();
			var river = Object.FindObjectOfType<StartRiver>();
			EngineHost.Tap(bear.transform.position);
			Assert.True(Fired(bear, "Action1"));
			for (int i = 0; i < 6; i++)
			{
				var fish = GameObject.Find("Fish" + i);
				EngineHost.Tap(fish.transform.position);
				Assert.True(Fired(fish, "Action"));
				fish.SendMessage("OnTriggerEnter2D", hoop);
				Assert.True(Fired(bear, "Action2"));
				Assert.False(fish.GetComponent<Renderer>().enabled);
				Clip(bear, "FishPut");
				Assert.True(Fired(fish, "Put"));
				Clip(fish, "PutInBucket");
				Assert.True(Fired(river.waveBucket, "Play"));
				Host.Run(0.1f);
				Assert.True(fish == null);
				Assert.Equal(i == 5, river.end);
			}
			Assert.True(Fired(bear, "Joy"));
			EngineHost.Tap(bear.transform.position);
			Assert.True(Fired(bear, "Tap"));
			End(manager, bear, "river");
		}

		[Fact]
		public void RiverTiresTheBearOfQuickActionsAndIgnoresTapsOnAJumpingFish()
		{
			Game.Start();
			Game.Play("river", RiverScene);
			var bear = GameObject.Find("Bear_river");
			for (int i = 1; i <= 6; i++)
			{
				Assert.False(bear.GetComponent<Animator>().GetBool("Fatigue"));
				Clip(bear, "ActionEnd");
				Clip(bear, "ActionStart");
			}
			Assert.True(Fired(bear, "Fatigue"));
			EngineHost.Tap(bear.transform.position);
			Assert.False(Fired(bear, "Action1"));
			Clip(bear, "FatigueEnd");
			EngineHost.Tap(bear.transform.position);
			Assert.True(Fired(bear, "Action1"));

			var fish = GameObject.Find("Fish0");
			var other = GameObject.Find("Fish1");
			Clip(fish, "SetJumpFish");
			Assert.True(Fired(fish, "Jump"));
			EngineHost.Tap(fish.transform.position);
			Assert.False(Fired(fish, "Action"));
			Clip(other, "SetJumpFish");
			Assert.False(Fired(other, "Jump"));
			fish.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
			Assert.False(Fired(bear, "Action2"));
		}

		static void DenScene()
		{
			Hints("Lamp");
			new GameObject("Switch", typeof(SpriteSwitchEvent));
			Put("Window", Vector3.zero, typeof(Animator), typeof(NightClickObject));
			var bear = Actor("Bear", new Vector3(-3, -2), typeof(BearDenController)).GetComponent<BearDenController>();
			bear.lampTap = Put("Lamp", new Vector3(3, 1), typeof(BoxCollider2D), typeof(TouchDispatcher));
			bear.birdwatch = Put("Birdwatch", new Vector3(0, 3), typeof(Animator), typeof(BoxCollider2D), typeof(TouchDispatcher), typeof(ClickObject));
		}

		[Fact]
		public void DenTheFirstTapArmsTheLampThenNightAndTheSleepingBearWakesToTaps()
		{
			var manager = Game.Start();
			Game.Play("den", DenScene);
			var bear = GameObject.Find("Bear");
			var lamp = GameObject.Find("Lamp").transform.position;
			var bird = GameObject.Find("Birdwatch");
			EngineHost.Tap(bear.transform.position);
			Assert.True(Fired(bear, "Action"));
			EngineHost.Tap(lamp);
			Assert.True(Fired(bear, "Lamp"));
			Assert.False(Fired(bear, "Action"));
			Clip(bear, "SetNight");
			Assert.Equal(1f, GameObject.Find("Window").GetComponent<Animator>().GetFloat("Night"));

			bear.GetComponent<Animator>().Play("Base.bear_sleep");
			EngineHost.Tap(bear.transform.position);
			Assert.True(Fired(bear, "SleepTap"));
			bird.GetComponent<Animator>().Play("Base.Stay");
			EngineHost.Tap(bird.transform.position);
			Assert.True(Fired(bird, "Action"));
			Host.Run(1.1f);
			Assert.True(Fired(bear, "SleepTap"));
			End(manager, bear, "den");
		}

		[Fact]
		public void DenTheBirdwatchWakesTheBearOnlyOnceArmedAndLampTapsWaitForTheirClip()
		{
			Game.Start();
			Game.Play("den", DenScene);
			var bear = GameObject.Find("Bear");
			var lamp = GameObject.Find("Lamp").transform.position;
			var bird = GameObject.Find("Birdwatch");
			bear.GetComponent<Animator>().Play("Base.bear_sleep");
			bird.GetComponent<Animator>().Play("Base.Stay");
			EngineHost.Tap(bird.transform.position);
			Host.Run(1.1f);
			Assert.False(Fired(bear, "SleepTap"));

			EngineHost.Tap(lamp);
			Assert.False(Fired(bear, "Lamp"));
			bear.GetComponent<Animator>().Play("Lamp.lamp_tap", 1);
			EngineHost.Tap(lamp);
			Assert.False(Fired(bear, "Lamp"));
		}
	}
}
