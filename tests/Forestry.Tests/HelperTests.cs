/*
 * Checks the shared helpers apart from any level: easing and BezierTween, stored values across a
 * host restart, and the scene helpers for sprite switching, sorting, parallax, flipping, hiding,
 * visibility, FPS and logging. Eases are found by reflection in BezierTween's assembly, so an ease
 * class added to the Easing namespace changes the expected count. Put<T> builds a component
 * inactive so its fields are set before Awake, and Part adds a child SpriteRenderer. Each test
 * drives frames with EngineHost.Step or Run and then asserts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Forestry.Scenes;
using Telravo;
using Telravo.Serialized;
using Telravo.Soomla;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Forestry.Tests
{
	public class HelperTests : HostTest
	{
		/// <summary>
		/// A plain type with public fields, round-tripped through JSON storage and the XML
		/// serializer.
		/// </summary>
		public class Saved
		{
			public string name;
			public int count;
		}

		/// <summary>
		/// Declares the three storage keys; shared is created with the flag true, and the test
		/// expects it to be readable from a manager with another name.
		/// </summary>
		class Assets : IStorageAsset
		{
			public List<StorageAsset> GetAssets()
			{
				return new List<StorageAsset> { new StorageAsset("save"), new StorageAsset("timer"), new StorageAsset("shared", true) };
			}
		}

		// A scene object whose fields are set before its Awake, as the scene file does.
		static T Put<T>(string name, Action<T> set, params Type[] more) where T : Component
		{
			// The object starts inactive so AddComponent defers Awake until SetActive(true), after
			// set has filled the fields.
			var go = new GameObject(name, more);
			go.SetActive(false);
			var c = go.AddComponent<T>();
			set(c);
			go.SetActive(true);
			return c;
		}

		/// <summary>
		/// Unlike Game.Child, this builds the child directly in the scene, with only a
		/// SpriteRenderer.
		/// </summary>
		static SpriteRenderer Part(GameObject parent, string name)
		{
			var go = new GameObject(name, typeof(SpriteRenderer));
			go.transform.SetParent(parent.transform, false);
			return go.GetComponent<SpriteRenderer>();
		}

		[Fact]
		public void EveryEaseRunsFromBToBPlusCAndTheTweenFollowsItsCurve()
		{
			// An ease is any Easing type whose direct base is named Ease; each of its public
			// static methods starting with Ease is tested.
			var eases = typeof(BezierTween).Assembly.GetTypes().Where(t => t.Namespace == "Easing" && t.BaseType != null && t.BaseType.Name == "Ease");
			var methods = eases.SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static)).Where(m => m.Name.StartsWith("Ease")).ToList();
			Assert.Equal(12, eases.Count());
			foreach (var m in methods)
			{
				// The arguments are (t, b=2, c, d=4), with any further parameters 0. With c=10 a
				// curve must start at 2 and end at 12, and an in-out curve must pass 7 at t=2.
				Func<double, double, double> at = (t, c) => (double)m.Invoke(null, new object[] { t, 2.0, c, 4.0 }.Concat(Enumerable.Repeat((object)0.0, m.GetParameters().Length - 4)).ToArray());
				Func<double, double> f = t => at(t, 10.0);
				string name = m.DeclaringType.Name + "." + m.Name;
				// With no change the value stays at b all the way.
				Assert.True(at(1, 0) == 2, name + " with no change: " + at(1, 0));
				Assert.True(Math.Abs(f(0) - 2) < 1e-9, name + " at 0: " + f(0));
				// Expo.EaseIn ends 0.1% short of b+c by its design.
				Assert.True(Math.Abs(f(4) - 12) < 0.011, name + " at d: " + f(4));
				if (m.Name == "EaseInOut")
				{
					Assert.True(Math.Abs(f(2) - 7) < 1e-9, name + " at d/2: " + f(2));
				}
			}

			// Cubic.EaseInOut drives a tween from (0,0) through control point (0,4) to (4,4), in
			// sixteen 0.5 s steps.
			var cubic = (BezierTween.Ease)Delegate.CreateDelegate(typeof(BezierTween.Ease), eases.Single(t => t.Name == "Cubic").GetMethod("EaseInOut", new[] { typeof(double), typeof(double), typeof(double), typeof(double) }));
			var bee = new GameObject("Bee").transform;
			var tween = new BezierTween(bee, cubic);
			tween.StartTween(Vector3.zero, new Vector3(0, 4, 0), new Vector3(4, 4, 0));
			var steps = new List<bool>();
			for (int i = 0; i < 16; i++)
			{
				EngineHost.Step(0.5f);
				steps.Add(tween.StepTween());
				if (i == 7)
				{
					// (1,3,0) is the curve's midpoint: 0.25·(0,0) + 0.5·(0,4) + 0.25·(4,4).
					Assert.Equal(new Vector3(1, 3, 0), bee.position);
				}
			}
			Assert.Equal(new Vector3(4, 4, 0), bee.position);
			// Only step index 15 reports done. After that, StepTween(false) returns false and the
			// bee stays at the end.
			Assert.Equal(new[] { 15 }, steps.Select((done, i) => done ? i : -1).Where(i => i >= 0));
			EngineHost.Step(0.5f);
			Assert.False(tween.StepTween(false));
			Assert.Equal(new Vector3(4, 4, 0), bee.position);

			// With the arguments 16 and true, the bee is at the end point after 0.5 s and at the
			// midpoint after another 0.25 s, with each step returning false.
			tween.StartTween(Vector3.zero, new Vector3(0, 4, 0), new Vector3(4, 4, 0), 16, true);
			EngineHost.Step(0.5f);
			Assert.False(tween.StepTween());
			Assert.Equal(new Vector3(4, 4, 0), bee.position);
			EngineHost.Step(0.25f);
			Assert.False(tween.StepTween());
			Assert.Equal(new Vector3(1, 3, 0), bee.position);
		}

		[Fact]
		public void StoredValuesComeBackAfterARestartAndAResetClearsThem()
		{
			// Four typed values are saved. After the restart the bool is absent from PlayerPrefs,
			// and reading it back throws.
			PlayerPrefsManager.SaveValue(new KeyValuePlayerPrefs { Key = "i", Value = 3 });
			PlayerPrefsManager.SaveValue(new KeyValuePlayerPrefs { Key = "f", Value = 1.5f });
			PlayerPrefsManager.SaveValue(new KeyValuePlayerPrefs { Key = "s", Value = "a" });
			PlayerPrefsManager.SaveValue(new KeyValuePlayerPrefs { Key = "b", Value = true });
			// Storage named g holds a JSON object, a shared value and a ten-minute timer.
			var storage = new TimeStorageManager(new Assets(), "g");
			storage.SaveToJson("save", new Saved { name = "den", count = 2 });
			storage.SetGameValue("shared", "x");
			storage.SetTimerSec("timer", TimeSpan.FromMinutes(10));

			Restart();
			Assert.Equal(3, PlayerPrefsManager.GetValue(new KeyValuePlayerPrefs { Key = "i", Value = 0 }));
			Assert.Equal(1.5f, PlayerPrefsManager.GetValue(new KeyValuePlayerPrefs { Key = "f", Value = 0f }));
			Assert.Equal("a", PlayerPrefsManager.GetValue(new KeyValuePlayerPrefs { Key = "s", Value = "" }));
			Assert.False(PlayerPrefs.HasKey("b"));
			Assert.Throws<Exception>(() => PlayerPrefsManager.GetValue(new KeyValuePlayerPrefs { Key = "b", Value = true }));
			storage = new TimeStorageManager(new Assets(), "g");
			Assert.Equal(2, storage.LoadFromJson<Saved>("save").count);
			Assert.Equal("x", new StorageManager(new Assets(), "other").GetGameValue("shared"));
			var left = storage.GetTimerSec("timer");
			// The timer counts down: just under ten minutes remain, but more than 9.9.
			Assert.True(left <= TimeSpan.FromMinutes(10) && left > TimeSpan.FromMinutes(9.9), left.ToString());

			// A reset on g clears the JSON value, zeroes the timer and removes the shared value,
			// which stays gone after another restart.
			storage.ResetStorage();
			Assert.Null(storage.LoadFromJson<Saved>("save"));
			Assert.Equal(TimeSpan.Zero, storage.GetTimerSec("timer"));
			Assert.Null(new StorageManager(new Assets(), "g").GetGameValue("shared"));
			Restart();
			Assert.Null(new StorageManager(new Assets(), "g").GetGameValue("shared"));

			// An XML round trip of the same type keeps both fields.
			string xml = XMLSerializer.SerializeToXML(new Saved { name = "den", count = 2 });
			var back = XMLSerializer.DeserializeFromXML<Saved>(xml);
			Assert.Equal("den", back.name);
			Assert.Equal(2, back.count);
		}

		[Fact]
		public void SceneHelpersSwitchSortMoveHideAndReport()
		{
			// Three distinct sprites, compared by reference with Assert.Same.
			Sprite night = new Sprite(), day = new Sprite(), red = new Sprite();
			// Put gives the switches their collections before Awake; the test reads a
			// SpriteRenderer on them though none is added here.
			var lamp = Put<SpriteSwitch>("Lamp", s => s.collection = new[] { new SpriteSwitch.SpriteDictionaty { key = "night", sprite = night } });
			var drawing = Put<SpriteSwitch>("Drawing", s => s.collection = new[] { new SpriteSwitch.SpriteDictionaty { key = "Red", sprite = red } });
			lamp.GetComponent<SpriteRenderer>().sprite = day;
			var owl = new GameObject("Owl", typeof(Animator), typeof(NightClickObject)).GetComponent<Animator>();
			var switcher = new GameObject("Switch").AddComponent<SpriteSwitchEvent>();

			// Bear sorts against its own transform. The Leaf under Bush is checked against the
			// bear's height, and Tree's SpriteRenderSorting sets its Branch child.
			var bear = new GameObject("Bear", typeof(SpriteRenderer), typeof(Sorting), typeof(ZSortingTarget));
			bear.GetComponent<ZSortingTarget>().target = bear.transform;
			var bush = new GameObject("Bush", typeof(SpriteRenderer), typeof(ZSorting));
			var leaf = Part(bush, "Leaf");
			bush.transform.position = new Vector3(0, -1, 0);
			var tree = new GameObject("Tree", typeof(SpriteRenderSorting));
			var branch = Part(tree, "Branch");
			var stars = new GameObject("Stars", typeof(ParticleSystem), typeof(ParticleSortingLayer)).GetComponent<ParticleSortingLayer>();
			stars.sortingLayer = "FX";
			stars.sortingOrder = 4;
			// Two parallax controllers with the same name from different namespaces: the hills
			// follow the bear with death 0.5, and the clouds have death -1.
			var hills = Put<Forestry.Scenes.ParalaxController>("Hills", p => { p.target = bear.transform; p.death = 0.5f; });
			var clouds = new GameObject("Clouds").AddComponent<Telravo.ParalaxController>();
			clouds.death = -1;
			var bee = new GameObject("Bee", typeof(FlipFromDirection)).GetComponent<FlipFromDirection>();
			bee.flipY = false;
			bee.smooth = 1;
			bee.lookAtTargetName = "Bear";
			// The bear, target of the hills and of the bee's look, moves left after the hills' Awake.
			bear.transform.position = new Vector3(-5, 0, 0);
			// Two HideOnPlay types: Forestry's on Marker, and Telravo's with applyToChild on
			// Points, whose Point child is made inside set so that it exists before Awake.
			var marker = new GameObject("Marker", typeof(SpriteRenderer), typeof(Forestry.HideOnPlay));
			SpriteRenderer point = null;
			var points = Put<Telravo.HideOnPlay>("Points", h => { h.applyToChild = true; point = Part(h.gameObject, "Point"); }, typeof(SpriteRenderer));
			var editorOnly = new GameObject("EditorOnly", typeof(DeleteOnRelease));
			var seen = new List<string>();
			var visible = new GameObject("Visible", typeof(VisiblePoint)).GetComponent<VisiblePoint>();
			visible.OnVisible += () => seen.Add("in");
			visible.OnUnvisible += () => seen.Add("out");
			var fps = new GameObject("FPS", typeof(Text), typeof(HUDFPS)).GetComponent<Text>();
			// This first frame runs Start for everything above, and Awake for objects made active
			// without Put.
			EngineHost.Step(1f / 60);

			// A key a switch lacks puts it back to its first sprite: Red leaves the lamp on day,
			// and day clears the drawing, which started with none. The window's Night follows
			// night and day.
			switcher.OnSwitch("night");
			Assert.Same(night, lamp.GetComponent<SpriteRenderer>().sprite);
			Assert.Equal(1, owl.GetFloat("Night"));
			switcher.OnSwitch("Red");
			Assert.Same(day, lamp.GetComponent<SpriteRenderer>().sprite);
			Assert.Same(red, drawing.GetComponent<SpriteRenderer>().sprite);
			switcher.OnSwitch("day");
			Assert.Equal(0, owl.GetFloat("Night"));
			Assert.Null(drawing.GetComponent<SpriteRenderer>().sprite);

			// Below the bear the bush takes s4, above it s1.
			Assert.Equal("s3", bear.GetComponent<SpriteRenderer>().sortingLayerName);
			Assert.Equal("s4", leaf.sortingLayerName);
			bush.transform.position = new Vector3(0, 1, 0);
			EngineHost.Step(1f / 60);
			Assert.Equal("s1", leaf.sortingLayerName);
			bush.GetComponent<Sorting>().SortingOverride("", true);
			Assert.Equal("Default", leaf.sortingLayerName);
			tree.GetComponent<SpriteRenderSorting>().SortToLayer("Top");
			Assert.Equal("Top", branch.sortingLayerName);
			tree.GetComponent<SpriteRenderSorting>().SortDefault();
			Assert.Equal("Default", branch.sortingLayerName);
			Assert.Equal("FX", stars.GetComponent<Renderer>().sortingLayerName);
			Assert.Equal(4, stars.GetComponent<Renderer>().sortingOrder);

			// The bee turns toward its motion, and toward the bear when it stands.
			Assert.Equal(new Vector3(-2.5f, 0, 0), hills.transform.position);
			// With the camera moved to x 3, the half-second frame puts the clouds at -3, which is
			// 3 times death -1.
			Camera.main.transform.position = new Vector3(3, 0, -10);
			bee.transform.position = new Vector3(1, 0, 0);
			EngineHost.Step(0.5f);
			Assert.Equal(new Vector3(-3, 0, 0), clouds.transform.position);
			// The bee moved right by 1, and its scale x goes 0.5 and then 0.75 over two frames, so
			// it turns gradually, not in one frame.
			Assert.Equal(0.5f, bee.transform.localScale.x);
			EngineHost.Step(0.25f);
			Assert.Equal(0.75f, bee.transform.localScale.x);

			// The hide helpers turn their renderers off, the Point child included. editorOnly ==
			// null relies on Unity's equality for a destroyed object.
			Assert.False(marker.GetComponent<Renderer>().enabled);
			Assert.False(points.GetComponent<Renderer>().enabled || point.enabled);
			Assert.True(editorOnly == null);
			// Visibility is the host's message; re-enabling reports it again only while visible.
			visible.SendMessage("OnBecameVisible");
			visible.gameObject.SetActive(false);
			visible.gameObject.SetActive(true);
			visible.SendMessage("OnBecameInvisible");
			visible.enabled = false;
			visible.enabled = true;
			// Trace: visible gives in; deactivate and reactivate give out and in; invisible gives
			// out; then disabling gives out, and re-enabling adds nothing.
			Assert.Equal(new[] { "in", "out", "in", "out", "out" }, seen);

			// Twenty 0.05 s frames in one second give text starting "20:", shown in yellow.
			EngineHost.Run(1f, 0.05f);
			Assert.StartsWith("20:", fps.text);
			Assert.Equal(Color.yellow, fps.color);
			// Console.Log formats its arguments and writes the line with the bold GAME prefix into
			// the host log.
			Telravo.Console.Log("Level {0} in {1}", "den", 2);
			Assert.Contains("<b>GAME:</b> Level den in 2", EngineHost.log);
		}
	}
}
