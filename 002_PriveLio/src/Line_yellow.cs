using UnityEngine;

public class Line_yellow : BMRecycler {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
