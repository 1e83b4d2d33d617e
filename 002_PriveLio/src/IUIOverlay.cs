/*
 * Overlay handler contract that follows the same enter, leave and data exchange pattern as the
 * popup handler.
 */
using UnityEngine;

public interface IUIOverlay : IHandlerBase
{
    void OnEnterUIOveray(object param);
	
    void OnLeaveUIOveray();
}
