/*
 * Rotates a plate about its z axis to 90 degrees, or to -90 for the clockwise image type, as a
 * half-second linear tween.
 */
using UnityEngine;
using Holoville.HOTween;
using PriveLio.Diagnostics;

public class Plate : BMRecycler {

	public void RotatePanel(ConveyorControl.Info info) {
		Debugger.Assert(info != null, "Plate.RotatePanel : info is null");
		float angle = 90;
		if (info.ImageType == ConveyorControl.IMAGE_TYPE.PLATE_CLOCKWISE) {
			angle = -90;
		}
		// Completing earlier tweens on this transform first keeps two rotations from running at
		// once.
		HOTween.Complete (transform);
		var parms = new TweenParms ().Prop ("localRotation",
			            new Holoville.HOTween.Plugins.PlugQuaternion (new Vector3 (0, 0, angle), EaseType.Linear, false));
		HOTween.To (transform, 0.5f, parms);
		
	}
}
