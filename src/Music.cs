/*
 * Keeps one Music component alive across scene loads. A later duplicate removes only its own
 * component, not its GameObject.
 */
using UnityEngine;

public class Music : MonoBehaviour {

	public AudioClip music;

	void Start () {
	
	}

	public static Music Instance {get; private set;}

	void Awake() {
		if (Instance != null && Instance != this) {
			Destroy(this);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		Init();
	}
	
	void Init() {
		if (Application.loadedLevelName == "Menu") {
		}
	}
}
