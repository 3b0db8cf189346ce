/*
 * Replays a recorded SceneGrabAsset as a coroutine, one action at a time in order. A "Wait" entry
 * pauses the replay. Every other entry finds a scene object by name, collects its ITouch2D and
 * IDrag2D behaviours, and passes the recorded input to the matching TouchController call.
 * actionDelay holds the real time of the last step, so a wait can subtract the time already spent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Telravo
{
    public class GrabRecordController : Singleton<GrabRecordController>
    {
        public SceneGrabAsset recordAsset;
        public float actionDelay;

        /// <summary>
        /// Replaces the stored recording, then starts it. The parameterless overload replays
        /// whatever recordAsset already holds and does nothing when it is null.
        /// </summary>
        public void PlayAction(SceneGrabAsset asset)
        {
            recordAsset = asset;
            PlayAction();
        }

        public void PlayAction()
        {
            if (recordAsset != null)
            {
                StartCoroutine(ActionPlayer());
            }
        }

        IEnumerator ActionPlayer()
        {
            Console.Log("Play Action {0}", recordAsset.name);

            actionDelay = Time.realtimeSinceStartup;

            foreach (var action in recordAsset.actions)
            {
                if (action.actionName == "Wait")
                {
                    // The recorded seconds are divided by timeScale (treated as 1 when the game is
                    // paused, which avoids dividing by zero), then reduced by the real time since
                    // the last step. Example: input.x 2, timeScale 1 and 0.5 s elapsed give a wait
                    // of 1.5 s.
                    yield return new WaitForSeconds(action.input.x / (Time.timeScale != 0 ? Time.timeScale : 1) - (Time.realtimeSinceStartup - actionDelay));
                    actionDelay = Time.realtimeSinceStartup;
                    continue;
                }

                actionDelay = Time.realtimeSinceStartup;

                // Objects are found by name, so a step whose object is missing or inactive does
                // nothing.
                GameObject target = GameObject.Find(action.objectName);
                if (target != null)
                {
                    Component[] components = target.GetComponents<MonoBehaviour>();

                    List<ITouch2D> itouchList = new List<ITouch2D>();
                    List<IDrag2D> idragList = new List<IDrag2D>();

                    foreach (var c in components)
                    {
                        if (c is ITouch2D)
                        {
                            itouchList.Add(c as ITouch2D);
                        }

                        if (c is IDrag2D)
                        {
                            idragList.Add(c as IDrag2D);
                        }
                    }

                    // Action names other than these four, and targets that lack the needed
                    // interface, are skipped without any message.
                    switch (action.actionName)
                    {
                        case "Begine":
                            if (itouchList.Count > 0)
                            {
                                TouchController.Instance.CallOnTouchBegine(action.input, itouchList.ToArray());
                            }
                            break;
                        case "Ended":
                            if (itouchList.Count > 0)
                            {
                                TouchController.Instance.CallOnTouchEnded(action.input, itouchList.ToArray());
                            }
                            break;
                        case "Drag":
                            if (idragList.Count > 0)
                            {
                                TouchController.Instance.CallOnDrag(action.input, idragList.ToArray());
                            }
                            break;
                        case "DragEnded":
                            if (idragList.Count > 0)
                            {
                                TouchController.Instance.CallOnDragEnded(action.input, idragList.ToArray());
                            }
                            break;
                    }
                }

            }

            Debug.Log("Action has been completed ");
        }
    }
}
