/*
 * A BMRecycler subclass whose Start and Update hooks both do nothing.
 */
using UnityEngine;

public class RainbowRainbow : BMRecycler {

    void Start()
    {
    }

    void Update()
    {
    }
}
