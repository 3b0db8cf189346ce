/*
 * Destroys its own game object as soon as its Start runs.
 */
namespace Forestry
{
    using UnityEngine;

    public class DeleteOnRelease : MonoBehaviour
    {
        private void Start()
        {
            Destroy(this.gameObject);
        }
    }
}
