using UnityEngine;


namespace Forestry.Scenes
{
    /// <summary>
    /// Empty component; it adds no behaviour beyond being attached.
    /// </summary>
    public class HollowController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    }

}
