using System;
using UnityEngine;

namespace Telravo.Serialized
{
    [Serializable]
    public class Scriptable : ScriptableObject
    {
        // Параметры указывающие на общее состояние ассета
        [HideInInspector]
        [HideInDrawer]
        public bool delete = false;

        // Параметры указывающие на игровые параметры
        [HideInDrawer]
        public string assetName;
        [HideInDrawer]
        public bool onDataBase = false;

        // ID - нужно только для удобно (I id)
        public string id
        {
            // The id is the Unity object name, so renaming the asset changes its id.
            get
            {
                return this.name;
            }
        }
        /// <summary>
        /// Subclasses override this. The base text is only a placeholder message.
        /// </summary>
        public virtual string GetComplete()
        {
            return "Необходимо переопределить метод GetComplete";
        }

    }
}
