/*
 * Spins the icon half a turn per second, in the direction chosen by isReverse, while isActivate is
 * set.
 */
using UnityEngine;
public class PortalAnimation : MonoBehaviour {
	public bool isReverse = false;
	public Transform icon;
	public bool isActivate = true;

	void Update () {
		if(isActivate)
			icon.Rotate((isReverse ? Vector3.back : Vector3.forward) * 180f * Time.deltaTime);
	}
}
