using UnityEngine;

public class Line_orange : BMRecycler {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
