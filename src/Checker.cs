using UnityEngine;

public class Checker : MonoBehaviour {

	public Checker() {
	}

	// Use this for initialization
	private void Awake () {
		// The object survives scene changes instead of being destroyed with the scene that created
		// it.
		DontDestroyOnLoad(gameObject);
	}
		
	void OnLevelWasLoaded(int i) {
	}
}
