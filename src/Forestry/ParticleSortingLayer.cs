/*
 * Applies the configured sorting layer and order to this object's particle system renderer once at
 * start, warning and doing nothing if there is no ParticleSystem.
 */
using UnityEngine;

namespace Forestry
{
	public class ParticleSortingLayer : MonoBehaviour {
		public string sortingLayer;
		public int sortingOrder;		

		private ParticleSystem particle;

		void Start () {

			particle = GetComponent<ParticleSystem>();
			if (particle == null) {
				Debug.LogWarning ("Объект " + name + " не содержит компонента Particlesystem");
				return;
			}

			particle.GetComponent<Renderer> ().sortingLayerName = sortingLayer;
			particle.GetComponent<Renderer> ().sortingOrder = sortingOrder;
		}
	}
}
