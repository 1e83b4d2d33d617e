/*
 * Popup handler contract that mirrors IGameScene: entered with an object parameter, then left.
 */
using UnityEngine;

public interface IPopupWnd : IHandlerBase
{
    void OnEnterPopup(object param);
	
    void OnLeavePopup();
}
