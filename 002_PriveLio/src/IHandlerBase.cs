/*
 * Base contract that the scene, popup and overlay handler interfaces extend with a single data
 * exchange call.
 */
using UnityEngine;

public interface IHandlerBase
{
    void DoDataExchange();
}
