/*
 * Marks an animal on the map and keeps its selection highlight in step with the others. A touch
 * queues a SelectAnimalsOnMap event carrying thisName. Every subscribed instance receives that
 * event, and each one sets SelectBool only when the name matches its own, so only the touched
 * animal is highlighted.
 */
using UnityEngine;
using Telravo;

namespace Forestry.Scenes
{

    public class AnimalsMapController : MonoBehaviour, ITouch2D, ITouchObject
    {
        public string thisName;
        public bool free;

        void Start()
        {
            GameEventManager.Instance.AddListener<SelectAnimalsOnMap>(SelectAnimalsOnMapHansler, gameObject);
            if (free)
                AffectAnimalsComplete();
            else if (GameManager.Instance.IsFullGame())
                AffectAnimalsComplete();
        }

        void AffectAnimalsComplete()
        {
            // Swing is set only while the game manager reports this animal as not complete, so
            // finished animals stay still.
            if (!GameManager.Instance.CheckAnimalsComplete(thisName))
                GetComponent<Animator>().SetBool("Swing", true);
        }

        void SelectAnimalsOnMapHansler(SelectAnimalsOnMap e)
        {
            GetComponent<Animator>().SetBool("SelectBool", e.animalsName == thisName);
        }

        public void OnTouchBegin(Vector2 inputPos)
        {
            GameEventManager.Instance.QueueEvent(new SelectAnimalsOnMap(thisName));
        }

        public void OnTouchEnded(Vector2 inputPos)
        {
        }

        public GameObject GetObject()
        {
            return gameObject;
        }
    }
}
