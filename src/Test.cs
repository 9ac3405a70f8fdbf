using UnityEngine;

/// <summary>
/// Holds no logic; both Start and Update are empty.
/// </summary>
public class Test : LittleMissBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
