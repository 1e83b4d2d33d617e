using UnityEngine;

public class ThankyouPopupHandler : MonoBehaviour, IPopupWnd, IHandlerBase {

	#region UNITY CALLBACKS
	// Called by unity when object in scene
	void Awake() {
		Director.InspectPublicField(this);
	}
	#endregion

	// Called when become popup mode
	public void OnEnterPopup (object param) {
		BMSoundHelper.Play("popup");
	}

	// Called when leave popup mode
	public void OnLeavePopup () {
	}

	public void DoDataExchange() {
	}

	void OnEscape() {
		Scene.ClosePopup("ThankyouPopup");
	}

	void OnClickOK(tk2dUIItem item) {
		
		BMSoundHelper.Play("button_click");
		
		Scene.ClosePopup("ThankyouPopup");
	}
}
