/*
 * A pudding's wobble: while enabled, the object squashes and stretches about its own scale, one
 * cycle a second, and takes that scale back when disabled.
 */
using UnityEngine;

public class PuddingAnimation : MonoBehaviour
{
	Vector3 scale;
	float time;

	void OnEnable()
	{
		scale = transform.localScale;
		time = 0f;
	}

	void Update()
	{
		time += Time.deltaTime;
		float squash = 0.08f * Mathf.Sin(time * 2f * Mathf.PI);
		transform.localScale = new Vector3(scale.x * (1f + squash), scale.y * (1f - squash), scale.z);
	}

	void OnDisable()
	{
		transform.localScale = scale;
	}
}
