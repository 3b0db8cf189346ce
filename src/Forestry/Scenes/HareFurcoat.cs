/*
 * Shows fur sprites on the hare as pieces are placed. Start hides every child sprite whose name
 * starts with fur_. When a drag finishes, every group whose name equals the dropped object's name
 * has all its sprites enabled. A completion effect then plays at that object's BranchDrag end
 * position.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class HareFurcoat : MonoBehaviour
    {
        /// <summary>
        /// Maps a dropped object's name to the sprites it reveals. If several groups share a name,
        /// all of them are shown.
        /// </summary>
        [System.Serializable]
        public class SpriteFurGroup
        {
            public string name;
            public SpriteRenderer[] sprites;
        }

        public SpriteFurGroup[] spritesGroup;

        DragEvent drEvent;
        FXController fxController;

        void Start()
        {
            drEvent = GameObject.FindObjectOfType<DragEvent>();
            drEvent.DragEndFinish += OnDragEndFinish;
            fxController = GameObject.FindObjectOfType<FXController>();
            SpriteRenderer[] sprs = GetComponentsInChildren<SpriteRenderer>();
            foreach (var el in sprs)
            {
                if (el.name.StartsWith("fur_"))
                    el.enabled = false;
            }
        }

        void OnDragEndFinish(GameObject obj)
        {
            foreach (var el in spritesGroup)
            {
                if (el.name == obj.name)
                    foreach (var elSpr in el.sprites)
                    {
                        elSpr.enabled = true;
                    }
            }

            var branchDrag = obj.GetComponent<BranchDrag>();
            if (fxController != null)
            {
                // The dropped object is expected to carry a BranchDrag with endPos assigned, since
                // its position is read here.
                fxController.CreatCompleteFx(branchDrag.endPos.position);
            }
        }

        void OnDestroy()
        {
            if (drEvent != null)
            {
                drEvent.DragEndFinish -= OnDragEndFinish;
            }
        }
    }
}
