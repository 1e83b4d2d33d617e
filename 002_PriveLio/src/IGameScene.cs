/*
 * Scene handler contract: entered with an untyped parameter, later left, and inherits the data
 * exchange call.
 */
using UnityEngine;

public interface IGameScene : IHandlerBase
{
    void OnEnterScene(object param);

    void OnLeaveScene();
}
