/*
 * Parent gate dialog: it shows a random sum of two digits, takes the answer one digit button at a
 * time and masks each entry with a star. A right answer hides the dialog after half a second and
 * then runs the delegate stored in del. A wrong answer clears the entry and asks a new sum after
 * the same pause. Touches are ignored during either pause.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Telravo;

namespace Forestry
{

		[RequireComponent(typeof (Animator))]
		public class ChildCheck : DialogWindowsController
		{
				public Text question;
				public Text stars;
				public GuiManager.GuiManagerDelegate del;

				private bool enableTouch = true;

				private int answer;
				private List<string> inputBufer = new List<string> ();

				void Awake ()
				{
						question.text = GetQuestion();
						stars.text = string.Empty;
				}

				string GetQuestion ()
				{
						int fNumber = UnityEngine.Random.Range (0, 10);
						int lNumber = UnityEngine.Random.Range (0, 10);

						answer = fNumber + lNumber;

						return string.Format ("{0}+{1}", fNumber, lNumber);
				}

				public void CalkButton (string value)
				{
						if (!enableTouch) {
								return;
						}

						inputBufer.Add (value);

						stars.text += "*";

						// A one-digit answer (0 to 9) is judged after one press. A two-digit
						// answer (10 to 18) is judged after the second press, so 9+4 needs 1 and
						// then 3.
						if (answer / 10 < 1) {
								if (CheckAnswer ()) {
										StartCoroutine (DelayForBuy ());
								} else {
										StartCoroutine (DelayForAgain ());
								}
						} else {
								if (inputBufer.Count <= 2) {
										if (CheckAnswer ()) {
												StartCoroutine (DelayForBuy ());
										} else if (inputBufer.Count == 2) {
												StartCoroutine (DelayForAgain ());
										}
								}
						}

				}

				bool CheckAnswer ()
				{
						string value = string.Empty;

						foreach (string number in inputBufer) {
								value = value + number;
						}

						if (int.Parse (value) == answer) {
								return true;
						}

						return false;
				}

				IEnumerator DelayForBuy ()
				{
						enableTouch = false;
						// Uses real time so the wait still ends while the game's time scale is
						// paused.
						float pause = Time.realtimeSinceStartup + 0.5f;
						while (Time.realtimeSinceStartup < pause) {
								yield return 0;
						}


						BackButton ();
						if (del != null) {
								del ();
						}
				}

				IEnumerator DelayForAgain ()
				{
						enableTouch = false;
						float pause = Time.realtimeSinceStartup + 0.5f;
						while (Time.realtimeSinceStartup < pause) {
								yield return 0;
						}

						stars.text = string.Empty;
						inputBufer = new List<string> ();
						enableTouch = true;
						question.text = GetQuestion ();
				}

		}
}
