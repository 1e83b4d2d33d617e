using UnityEngine;

public class Line_purple : BMRecycler {
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update () {
    }
}
