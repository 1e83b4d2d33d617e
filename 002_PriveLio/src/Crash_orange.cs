using UnityEngine;

public class Crash_orange : BMRecycler {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
