/*
 * Runs the night-forest sorting level: a caterpillar spawns, a help hint names the color the
 * player should drag, and each completed drag counts toward caterpillerCount. colors holds the
 * colors of the caterpillars present, kept by AddColor and RemoveColor, and the hinted color is
 * picked from it and shared through the static currentColor. When the count is reached the
 * hedgehog celebrates, drag completions are unhooked and hints stop.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace Forestry.Scenes
{
		public class NightForestController : MonoBehaviour
		{
				/// <summary>
				/// Completed drags needed to finish; with 10, the tenth completion ends the level
				/// and no new caterpillar spawns.
				/// </summary>
				public int caterpillerCount = 10;

				public Transform completeTarget;

				private bool end = false;

				public HedgehogNForestController hedgehog;

				public static string currentColor;

				private bool genericHelpShown = false;

				private Help help;

				private DragEvent drEvent;

				private FXController fx;

				private CaterpillerSpawn spawn;

				private int curretnCaterpillerNumber;

				private List<string> colors = new List<string> ();

				void Start ()
				{	
						spawn = FindObjectOfType<CaterpillerSpawn> ();
						fx = FindObjectOfType<FXController> ();
						drEvent = FindObjectOfType<DragEvent> ();
						help = FindObjectOfType<Help> ();

						AddCat ();

						drEvent.DragEndFinish += OnDragEndFinish;
						drEvent.DragStay += OnDragStay;

						StartCoroutine ("HelpDelay");
				}

				/// <summary>
				/// After 8 seconds without a drag, a generic help replaces the color hint; the next
				/// drag swaps the color hint back once.
				/// </summary>
				IEnumerator HelpDelay ()
				{
						yield return new WaitForSeconds (8);

						help.Break (string.Empty);
						help.RegisterHelp ("Help", false, true);
						genericHelpShown = true;
				}

				public void AddColor (string color)
				{
						colors.Add (color);
				}

				public void RemoveColor (string color)
				{
						for (int a=0; a<colors.Count; a++) {
								if (colors [a] == color) {
										colors.RemoveAt (a);
										break;
								}
						}

						// Checks whether any remaining caterpillar still has the hinted color; if
						// none does and the level is still running, a new hint color is picked
						// after 0.7 seconds.
						bool colorLeft = false;

						foreach (string value in colors) {
								if (currentColor == value) {
										colorLeft = true;
								}
						}

						if (end) {
								return;
						}

						if (!colorLeft) {						
								StartCoroutine ("DelayRandomazeColor");
						}
				}


				IEnumerator DelayRandomazeColor ()
				{
						yield return new WaitForSeconds (0.7f);
						help.Break (string.Empty);
						SetRandomeHelp ();
				}

				private void AddCat ()
				{
						spawn.SpawnCat ();
						SetRandomeHelp ();
				}

				private void OnDragStay (GameObject obj)
				{
						StopCoroutine ("HelpDelay");
						help.Break ("Help");

						if (genericHelpShown) {
								help.RegisterHelp (currentColor, false, true);
								genericHelpShown = false;
						}	
				}

				private void OnDragEndFinish (GameObject obj)
				{
						help.AddBreak ("Help");
						CaterllarDrag cat = obj.GetComponent<CaterllarDrag> ();

						Debug.Log (string.Format ("{0} == {1} DragEndfinish", cat.color, currentColor));

						if (fx) {
								fx.CreatCompleteFx (completeTarget.position);
						}


						// In autoplay no caterpillar is spawned here.
						if (AddCaterpiller ()) {
								if (!GlobalSettings.autoplay) {
										spawn.SetBusyToSpawn (cat.spawnName);
										AddCat ();
								}
						} else {
								
								hedgehog.Joy ();	
								drEvent.DragEndFinish -= OnDragEndFinish;
								StopCoroutine ("DelayRandomazeColor");
								help.Break (string.Empty);
								end = true;
						}
				}

				private void SetRandomeHelp ()
				{
			if (GlobalSettings.autoplay) {
				return;
			}
						// Picks uniformly by list entry, so repeated colors weigh more: red, red,
						// blue gives red two chances in three.
						int colorIndex = Random.Range (0, colors.Count);
						currentColor = colors [colorIndex];
						help.RegisterHelp (currentColor, false, true);
						Debug.Log (string.Format ("Set random help color:{0}", currentColor));
				}

				private bool AddCaterpiller ()
				{
						curretnCaterpillerNumber++;
			
						if (curretnCaterpillerNumber >= caterpillerCount) {
								return false;
						} else {
								return true;
						}
				}	
		
				void OnDestroy ()
				{
						if (drEvent != null) {
								drEvent.DragEndFinish -= OnDragEndFinish;
								drEvent.DragStay -= OnDragStay;
						}
				}
		}
}
