/*
 * Menu scene handler whose lifecycle hooks are empty; the start click only logs.
 */
using UnityEngine;

public class MenuSceneHandler : MonoBehaviour, IGameScene, IHandlerBase 
{
	public void DoDataExchange()
	{
	}

	public void OnEnterScene(object param)
	{
	}

	public void OnLeaveScene()
	{
	}

	public void OnClickStart()
	{
		Debug.Log("Start!!!");
	}
}
