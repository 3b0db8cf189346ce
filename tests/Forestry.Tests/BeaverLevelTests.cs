/*
 * Plays the beaver's two levels in the test host: felling the tree and building the dam in
 * barrage, then filling the water in barrageDen. Each scene is built in a lambda that Game.Play
 * runs, and the components are kept in locals for the asserts. The steps follow the engine's
 * order: taps through EngineHost, named clip events through Game.Clip, and Host.Run or
 * EngineHost.Step for time. Triggers that later asserts must see cleared are reset by hand between
 * rounds.
 */
using System;
using Forestry.Example;
using Forestry.Scenes;
using UnityEngine;
using Xunit;

namespace Forestry.Tests
{
	public class BeaverLevelTests : HostTest
	{
		/// <summary>
		/// Places an object at (0, -4) that carries only an Animator, for the parts whose
		/// parameters the tests read: the slivers, End and WaterBucket.
		/// </summary>
		static Animator Part(string name)
		{
			return Game.Put(name, 0, -4, typeof(Animator)).GetComponent<Animator>();
		}

		[Fact]
		public void TheBeaverFellsTheTreeAndBuildsTheDamOfSixBranches()
		{
			Game.Start();
			BeaverBarrageController beaver = null;
			TreeController tree = null;
			var branches = new BranchController[7];
			Transform dam = null;
			Game.Play("barrage", () =>
			{
				Game.Hints().gameObject.AddComponent<DragEvent>();
				beaver = Game.Put("Beaver", -6, -3, typeof(Animator), typeof(TouchDispatcher), typeof(ObjectController), typeof(BoxCollider2D), typeof(BeaverBarrageController)).GetComponent<BeaverBarrageController>();
				beaver.collider2 = Game.Put("Trunk", -6, 0, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
				beaver.s1 = Part("s1");
				beaver.s2 = Part("s2");
				beaver.s3 = Part("s3");
				beaver.end = Part("End");
				tree = Game.Put("Tree", 0, 0, typeof(Animator), typeof(ObjectController), typeof(TreeController)).GetComponent<TreeController>();
				beaver.treeAnimator = tree.GetComponent<Animator>();
				dam = Game.Put("DamCollider", 6, -3, typeof(BoxCollider2D)).transform;
				dam.gameObject.layer = 9;
				Game.Put("Barrage", 6, -3, typeof(BarrageController)).GetComponent<BarrageController>().completeTarget = dam;
				// Branches 1 to 6 sit at x = i - 4 on y = 3, and index 0 of the array stays
				// unused. Branches 1 to 3 walk with Walk1 and 4 to 6 with Walk2. The place for
				// branch i is at (6, i - 4), so branch 1 ends at (6, -3).
				for (int i = 1; i <= 6; i++)
				{
					branches[i] = Game.Put("branch_" + i, i - 4, 3, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(TouchDispatcher), typeof(BranchController), typeof(BranchSortingEnd)).GetComponent<BranchController>();
					branches[i].walk = i < 4 ? "Walk1" : "Walk2";
					branches[i].cutBranchParametr = "Cut" + i;
					branches[i].animationCutParameter = "Break" + i;
					branches[i].animationShakeParametr = "Shake" + i;
					branches[i].endPos = Game.Put("Place" + i, 6, i - 4).transform;
				}
			});
			var animator = beaver.GetComponent<Animator>();
			var treeAnimator = tree.GetComponent<Animator>();
			foreach (var sliver in new[] { beaver.s1, beaver.s2, beaver.s3 })
			{
				// The second tap comes within the two seconds after a cut and spends no sliver.
				EngineHost.Tap(beaver.transform.position);
				EngineHost.Tap(beaver.transform.position);
				Assert.True(animator.GetBool("Cut"));
				Game.Clip(beaver, "ShakeStart");
				Assert.True(sliver.GetBool("Drop"));
				Assert.True(treeAnimator.GetBool("Shake"));
				Game.Clip(tree, "FallStart");
				Assert.Equal(sliver == beaver.s3, treeAnimator.GetBool("Fall"));
				// Two seconds of running move past the window in which a second tap spends no
				// sliver, before the next sliver's round.
				Host.Run(2f);
			}
			// All three slivers are spent and the trunk collider is turned off.
			Assert.Equal(0, beaver.sliverCount);
			Assert.False(beaver.collider2.enabled);
			Game.Clip(tree, "EndFall");

			int n = 0;
			// The branches are taken in a fixed order, and n counts those already placed. With
			// this order, branch 6 (first) and branch 2 expect their walk parameter (Walk2, then
			// Walk1), while 3, 4, 1 and 5 go straight to their Cut parameter.
			foreach (int i in new[] { 6, 2, 3, 4, 1, 5 })
			{
				var branch = branches[i];
				var go = branch.gameObject;
				var place = branch.endPos.position;
				// A locked branch is not taken; the idle beaver shakes its head.
				if (n == 2)
				{
					EngineHost.Tap(branches[1].transform.position);
					Assert.False(animator.GetBool("No"));
					animator.Play("Beaver_Idle1");
					EngineHost.Tap(branches[1].transform.position);
					Assert.True(animator.GetBool("No"));
					// The tap on locked branch 1 leaves the previously taken branch 2 as
					// currentBranch.
					Assert.Same(branches[2], beaver.currentBranch);
					Game.Clip(beaver, "NoOff");
				}
				EngineHost.Tap(branch.transform.position);
				Assert.Same(branch, beaver.currentBranch);
				Assert.True(animator.GetBool(n == 0 || i == 2 ? branch.walk : branch.cutBranchParametr));
				Assert.True(treeAnimator.GetBool(branch.animationShakeParametr));
				// While one branch is taken, another unlocked one is not.
				if (i == 2)
				{
					EngineHost.Tap(branches[3].transform.position);
					Assert.Same(branch, beaver.currentBranch);
				}
				Game.Clip(beaver, "WalkEnd");
				Assert.True(animator.GetBool(branch.cutBranchParametr));
				Game.Clip(beaver, "CutBranchEnd");
				Assert.True(treeAnimator.GetBool(branch.animationCutParameter));
				Game.Clip(tree, "BranchCutting");
				// After one step the cut branch is hidden, and a copy named with a Drag suffix is
				// what gets dragged.
				EngineHost.Step();
				var copy = GameObject.Find(go.name + "Drag");
				Assert.False(go.GetComponent<Renderer>().enabled);
				// Dropped off the dam, the branch glides back and unlocks nothing.
				if (n == 0)
				{
					var start = copy.transform.position;
					EngineHost.Drag(start, Vector3.zero);
					Host.Run(0.5f);
					Assert.Equal(start, copy.transform.position);
					Assert.False(branches[2].cutEnable);
				}
				EngineHost.Drag(copy.transform.position, dam.position);
				Host.Run(0.5f);
				Assert.Equal(place, copy.transform.position);
				// The prefix ++ counts this branch before the comparison, so End must be set only
				// after the sixth placement.
				Assert.Equal(++n == 6, animator.GetBool("End"));
				// Branches share Walk1 and Walk2, so a trigger left set here would make the next
				// branch's walk check pass regardless.
				animator.ResetTrigger(branch.walk);
			}
			Assert.True(beaver.end.GetBool("End"));
			Game.End("barrage", beaver.gameObject);
		}

		[Fact]
		public void ThreeSpilledBucketsFillTheWaterAndTheFishJump()
		{
			Game.Start();
			BarrageDenController den = null;
			Game.Play("barrageDen", () =>
			{
				Game.Hints().gameObject.AddComponent<DragEvent>();
				den = new GameObject("Den", typeof(BarrageDenController)).GetComponent<BarrageDenController>();
				den.beaver = Game.Put("Beaver", -3, 0, typeof(Animator), typeof(TouchDispatcher), typeof(ObjectController), typeof(BoxCollider2D), typeof(BeaverController));
				den.vederko = Game.Put("Vederko", 3, 0, typeof(Animator), typeof(TouchDispatcher), typeof(ObjectController), typeof(BoxCollider2D), typeof(VederkoTouch));
				den.gutter = Game.Put("Gutter", 0, 3, typeof(Animator), typeof(ObjectController));
				den.water = Game.Put("Water", 0, -3, typeof(Animator), typeof(ObjectController));
				den.waterBucket = Part("WaterBucket").gameObject;
				den.waves = Game.Put("Waves", 0, -3);
				den.fish_jump1 = Game.Put("Fish", 0, -3, typeof(Animator), typeof(ObjectController));
				den.waves.SetActive(false);
				den.fish_jump1.SetActive(false);
			});
			var beaver = den.beaver.GetComponent<Animator>();
			var bucket = den.vederko.GetComponent<Animator>();
			// The gutter's BeaverStart event starts the beaver. From Beaver_Den_idle a tap gives
			// Tap.
			Game.Clip(den.gutter.transform, "BeaverStart");
			Assert.True(beaver.GetBool("Start"));
			beaver.Play("Beaver_Den_idle");
			EngineHost.Tap(den.beaver.transform.position);
			Assert.True(beaver.GetBool("Tap"));

			// Three fills. A tap during Vedro_spill is ignored, and one during Vedro_action_st
			// spills.
			for (int w = 1; w <= 3; w++)
			{
				bucket.Play("Vedro_spill");
				EngineHost.Tap(den.vederko.transform.position);
				Assert.False(bucket.GetBool("Spill"));
				bucket.Play("Vedro_action_st");
				EngineHost.Tap(den.vederko.transform.position);
				Assert.True(bucket.GetBool("Spill"));
				Assert.False(den.beaverIdle2);
				// Reset so that the check after the third fill reads only the last tap.
				bucket.ResetTrigger("Spill");
				Game.Clip(den.vederko.transform, "VederkoEndSpill");
				Assert.True(den.gutter.GetComponent<Animator>().GetBool("Action"));
				Game.Clip(den.water.transform, "BeaverJoy");
				Assert.True(den.waterBucket.GetComponent<Animator>().GetBool("w" + w));
				// Bucket1 asks for another bucket only after the first and second fills, not after
				// the third.
				Assert.Equal(w < 3, beaver.GetBool("Bucket1"));
				// Cleared each round so the next round's Bucket1 check sees only its own fill.
				beaver.ResetTrigger("Bucket1");
				Game.Clip(den.beaver.transform, "VederkoAction");
				Assert.True(bucket.GetBool("Action"));
				Game.Clip(den.vederko.transform, "VederkoActionEnd");
				Assert.True(den.beaverIdle2);
			}
			// After the third fill the bucket takes no taps.
			Assert.True(beaver.GetBool("Joy"));
			EngineHost.Tap(den.vederko.transform.position);
			Assert.False(bucket.GetBool("Spill"));

			Game.Clip(den.water.transform, "WaterEnd");
			Assert.True(den.waves.activeSelf && den.fish_jump1.activeSelf);
			var fish = den.fish_jump1.GetComponent<Animator>();
			// Seed 1 with up to 20 FishPlayJump events makes the random jump happen within the
			// loop on each run.
			UnityEngine.Random.InitState(1);
			for (int i = 0; i < 20 && !fish.GetBool("Jump"); i++)
			{
				Game.Clip(den.fish_jump1.transform, "FishPlayJump");
			}
			Assert.True(fish.GetBool("Jump"));
			Game.End("barrageDen", den.beaver.gameObject);
		}
	}
}
