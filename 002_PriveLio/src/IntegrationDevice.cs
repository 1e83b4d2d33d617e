/*
 * Holds only the RESET_INDEX constant, -1, and an empty constructor.
 */
using UnityEngine;
using JsonFx.Json;

using PriveLio.Diagnostics;
using PriveLio.Serializers;
using SimpleJSON;
public class IntegrationDevice
{
	static public readonly int RESET_INDEX = -1;
  

	public IntegrationDevice()
	{

	}


}
