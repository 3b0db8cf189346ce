/*
 * Tracks the acorn round. FallAcorn drops the next acorn in shuffled order and clears hit.
 * EatAcorn counts eaten acorns and sets hit again until every acorn is eaten, when the piglet
 * rejoices and the scene exit is called. The hit flag is what lets the boar shake the oak again.
 */
namespace Forestry.Scenes
{
    using System;
    using UnityEngine;

    public class AcornSceneController : MonoBehaviour
    {
        public AcornController[] acorns;
        public BoarAcornController boar;
        private int eatCount;
        private int index;
        internal bool hit = true;
        public PigletController piglet;

        internal void EatAcorn()
        {
            this.eatCount++;
            if (this.eatCount == this.acorns.Length)
            {
                this.piglet.Joy();
                this.piglet.GetComponent<ObjectController>().CallExitScene();
                this.hit = false;
            }
            else
            {
                this.hit = true;
            }
        }

        internal void FallAcorn()
        {
            if (this.index < this.acorns.Length)
            {
                this.acorns[this.index].Fall();
                this.index++;
                this.hit = false;
            }
        }

        private void RandomeArray<T>(T[] array)
        {
            System.Random random = new System.Random();
            for (int i = 0; i < array.Length; i++)
            {
                // Fisher–Yates shuffle: j is drawn from i to the end, so every order is equally
                // likely.
                int j = random.Next(i, array.Length);
                T temp = array[i];
                array[i] = array[j];
                array[j] = temp;
            }
        }

        private void Start()
        {
            this.RandomeArray<AcornController>(this.acorns);
        }
    }
}
