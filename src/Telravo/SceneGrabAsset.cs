/*
 * A recorded list of scene actions that GrabRecordController replays. Each Action names a target
 * object and an action; input holds the point, or for "Wait" the seconds in x.
 */
using Telravo.Serialized;
using System.Collections.Generic;
using UnityEngine;

namespace Telravo
{
    public class SceneGrabAsset : Scriptable
    {
        [System.Serializable]
        public class Action
        {
            public Vector2 input;
            public string actionName;
            public string objectName;
        }

        public List<Action> actions;

        public int samples;

        public override string GetComplete()
        {
            return null;
        }
    }
}
