/*
 * Keeps a static in-memory dictionary that mirrors one "gameData" player variable held on a
 * Playtomic server. LoadAllData fills it and sets isLoaded, the typed accessors read and write it,
 * and SaveAllData uploads it whole. Every request runs as a coroutine on Playtomic.API through
 * SendSaveLoadRequest, which first logs in to Facebook for non-anonymous calls and then adds a
 * playerid. The user-data save and load paths briefly swap JsonFileSystem to PlaytomicFileSystem,
 * so ContextPoolAdapter reads from and writes to this dictionary, then restore ResourceFileSystem.
 * Game variables are queried anonymously, and a dotted name selects a nested value.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

using Facebook.Unity;

public static class PlaytomicCloud
{
	#region private

	// Our storage
	static bool isLoaded =false;
	/// <summary>
	/// Set by LoadAllData and cleared in its callback; loadUserDataFromCloudInternal polls it frame
	/// by frame to wait for the load.
	/// </summary>
	static bool isLoading =false;
	/// <summary>
	/// Replaced wholesale by the loaded value and sent as "value" on save; all public accessors
	/// operate on this instance.
	/// </summary>
	static Dictionary<string, object> localDict = new Dictionary<string, object>();

	private const string PRIVATE_KEY = "_private";
	private const string API_URL = "http://playtomic.example:3000/";
	private const string SECTION = "playervars";
	private const string SAVE = "save";
	private const string LOAD = "load";
	private const string QUERY = "query";

	// for legacy
	private const string LOADSINGLE = "single"; // load a single player (self)

	/// <summary>
	/// Runs once before any member is first used. With a null platform, the `?.` gives a null app
	/// id, and the concatenation in the second argument reduces to just the suffix.
	/// </summary>
	static PlaytomicCloud()
	{
		Playtomic.Initialize(
			PriveLio.Context.BMPlatform?.appID,
			PriveLio.Context.BMPlatform?.appID + PRIVATE_KEY,
			API_URL
			);
	}

	/// <summary>
	/// Order matters: Facebook login is ensured first, then playerid is added, then the request is
	/// sent and processed. The callback always receives the parsed json when the response
	/// succeeded, and null otherwise.
	/// </summary>
	static IEnumerator SendSaveLoadRequest(
		string section,
		string action,
		Dictionary<string, object> postdata,
		bool anonymousQuery,
		Action<Dictionary<string, object>, PResponse> callback
		)
	{
		if (!anonymousQuery)
		{
			if (!FB.IsLoggedIn)
			{
				var permissions = new List<string>() { "public_profile", "email" };
				bool loginFinished = false;
				FB.LogInWithReadPermissions(permissions, r =>
				{
					Debug.Log(r);
					loginFinished = true;
				});

				// Yields one frame at a time until either the login state flips or the login
				// callback reports that it has finished, including on cancel or error.
				while (!FB.IsLoggedIn && !loginFinished)
				{
					yield return 0; // wait until FB login
				}

				if (!FB.IsLoggedIn)
				{
					// A failed or cancelled login ends here without any HTTP request.
					callback(null, new PResponse());
					yield break;
				}
			}
		}

		postdata = PreparePostData(postdata, anonymousQuery);
		
		var www = PRequest.Prepare(section, action, postdata);

		yield return www; // make http request

		var response = PRequest.Process(www);

		Dictionary<string, object> result = null;
		if (response.success)
		{
			result = response.json;
		}

		callback(result, response);
	}

	// postdata에 playerid값이 (자동) 추가된다.
	static Dictionary<string, object> PreparePostData(Dictionary<string, object> postdata, bool anonymousQuery)
	{
		if (postdata == null)
			postdata = new Dictionary<string, object>();

		if (anonymousQuery)
		{
			postdata.Add("playerid", "admin");
		}
		else
		{
			PriveLio.Diagnostics.Debugger.Assert(FB.IsLoggedIn, "Non anonymous playtomic api is call without FB userID");
			postdata.Add("playerid", PlayerPrefs.GetString("MyFacebookId"));
		}

		return postdata;
	}

	/// <summary>
	/// Expects json shaped like {"playervars":[{"value":{...}}]} and takes the first slot's "value"
	/// as the new local dictionary. A missing section or an empty array is turned into a failure,
	/// and isLoaded then mirrors the final success flag.
	/// </summary>
	static public void LoadAllData(System.Action<Dictionary<string, object>, PResponse> callback)
	{
		isLoading = true;

		var postdata = new Dictionary<string, object>();
		postdata.Add("name", "gameData");

		Playtomic.API.StartCoroutine(SendSaveLoadRequest(SECTION, LOADSINGLE, postdata, false,
			(Dictionary<string, object> dict, PResponse response) =>
			{
				isLoading = false;

				if (response.success)
				{
					PriveLio.Diagnostics.Debugger.Assert(dict.ContainsKey(SECTION));
					if (dict.ContainsKey(SECTION))
					{
						var slot = dict[SECTION] as Dictionary<string, object>[];
						if (slot != null && slot.Length > 0)
						{
							localDict = slot[0]["value"] as Dictionary<string, object>;
						}
						else
							response.success = false;
					}
					else
					{
						response.success = false;
					}
				}

				isLoaded = response.success;

				if (!response.success)
				{
					Debug.LogError("PlaytomicCloud.Load fail : " + response.errormessage);
				}

				if (callback != null)
				{
					// The callback gets the raw response dictionary, not localDict.
					callback(dict, response);
				}
			}
			)
		);
	}

	/// <summary>
	/// Sends the entire local dictionary under the name "gameData". The error is logged only when a
	/// callback is supplied.
	/// </summary>
	static public void SaveAllData(System.Action<bool> callback)
	{
		PriveLio.Diagnostics.Debugger.Assert(isLoaded);

		var postdata = new Dictionary<string, object>();
		postdata.Add("name", "gameData");
		postdata.Add("value", localDict);

		Playtomic.API.StartCoroutine(SendSaveLoadRequest(SECTION, SAVE, postdata, false,
			(dict, response) =>
			{
				if (callback != null)
				{
					if (!response.success)
					{
						Debug.LogError("PlaytomicCloud.Save fail : " + response.errormessage);
					}
					callback(response.success);
				}
			}
			)
		);
	}

	#endregion

	#region public
	/// <summary>
	/// The getters below index directly, so a missing key throws KeyNotFoundException. Their casts
	/// unbox, so the stored type must match exactly; a long loaded from JSON, for example, fails
	/// when read through IntForKey.
	/// </summary>
	static public bool IsLoaded { get { return isLoaded; } }

	static public void RemoveObjectForKey(string aKey)
	{
		PriveLio.Diagnostics.Debugger.Assert(isLoaded);
		localDict.Remove(aKey);
	}

	static public bool HasKey(string key)
	{
		PriveLio.Diagnostics.Debugger.Assert(isLoaded);

		return localDict.ContainsKey(key);
	}

	static public string StringForKey(string key)
	{
		PriveLio.Diagnostics.Debugger.Assert(isLoaded);

		return (string)localDict[key];
	}

	static public List<string> AllKeys()
	{
		PriveLio.Diagnostics.Debugger.Assert(isLoaded);

		List<string> retval = new List<string>();

		retval.AddRange(localDict.Keys);

		return retval;
	}

	static public void RemoveAll()
	{
		PriveLio.Diagnostics.Debugger.Assert(isLoaded);
		localDict.Clear();
	}

	/// <summary>
	/// Null or empty keys are asserted on and then silently ignored.
	/// </summary>
	static public void SetString(string aKey, string aString)
	{
		PriveLio.Diagnostics.Debugger.Assert(isLoaded);
		PriveLio.Diagnostics.Debugger.Assert(!string.IsNullOrEmpty(aKey), "SetString key is null : " + aKey);
		if (!string.IsNullOrEmpty(aKey))
		{
			localDict[aKey] = aString;
		}
	}

	static public int IntForKey(string aKey)
	{
		PriveLio.Diagnostics.Debugger.Assert(isLoaded);
		return (int)localDict[aKey];
	}

	static public void SetInt(string aKey, int value)
	{
		PriveLio.Diagnostics.Debugger.Assert(isLoaded);
		localDict[aKey] = value;
	}

	static public bool BoolForKey(string aKey)
	{
		PriveLio.Diagnostics.Debugger.Assert(isLoaded);

		return (bool)localDict[aKey];
	}

	static public void SetBool(string aKey, bool value)
	{
		PriveLio.Diagnostics.Debugger.Assert(isLoaded);

		localDict[aKey] = value;
	}

	static public object ObjectForKey(string aKey)
	{
		PriveLio.Diagnostics.Debugger.Assert(isLoaded);
		return localDict[aKey];
	}

	static public void SetObject(string aKey, object value)
	{
		PriveLio.Diagnostics.Debugger.Assert(isLoaded);
		localDict[aKey] = value;
	}

	#endregion

	#region save user data
	/// <summary>
	/// Contexts are first loaded from the default file system. SaveAllContext then runs under
	/// PlaytomicFileSystem, so each context lands in localDict, and the default system is restored
	/// before anything else. Device and time stamps are added, then the whole dictionary is
	/// uploaded. When not confirmed, the callback gets false and nothing changes.
	/// </summary>
	private static void saveUserDataToCloudInternal(bool confirm, Action<bool> callback)
	{
		if (confirm)
		{
			ContextPoolAdapter.LoadAllContext();

			// 로컬데이터 App폴더 대신 Playtomic폴더에 저장하는 방식 사용
			// 주의: 현재  JsonFileSystem.Instance를 참조하는 모든 함수는 이 구현의 영향을 받는다.
			JsonFileSystem.SetFileSystem(new PlaytomicFileSystem());
			ContextPoolAdapter.SaveAllContext();
			JsonFileSystem.SetFileSystem(new ResourceFileSystem()); // 원래대로 되돌린다.

			// 관리정보 업데이트
			PlaytomicCloud.SetString("lastSavedDevice", SystemInfo.deviceName);
			PlaytomicCloud.SetString("lastSavedTime", DateTime.Now.ToString());

			// 클라우드에 로컬 데이터 업로드.
			PlaytomicCloud.SaveAllData((success) =>
			{
				PriveLio.Platform.SafeCallback(callback, success);
			});
		}
		else
		{
			PriveLio.Platform.SafeCallback(callback, false);
		}
	}

	static public void SaveUserDataToCloud(Action<bool> callback)
	{
		// Forced true so that HasKey and the setters pass their assertions even when no cloud load
		// has happened. In that case localDict may be empty and no warning is shown.
		isLoaded = true; // 데이터 존재 유무와 별도로 isLoaded를 체크하는 경로가 다름.
		if (PlaytomicCloud.HasKey("lastSavedDevice"))
		{
			var msg = string.Format(
				Locale.GetString("cloud_save_warn"),
				PlaytomicCloud.StringForKey("lastSavedDevice"),
				PlaytomicCloud.StringForKey("lastSavedTime")
				);
			// Choosing cancel passes false, which skips the upload.
			PriveLio.Platform.SystemAlert("PlaytomicCloud", msg, "ok", "cancel", ok =>
			{
				saveUserDataToCloudInternal(ok, callback);
			});
		}
		else
		{
			saveUserDataToCloudInternal(true, callback);
		}
	}
	#endregion

	#region load user and apply

	/// <summary>
	/// Contexts are loaded from localDict through PlaytomicFileSystem. The default file system is
	/// restored, and then SaveAllContext writes those contexts to local storage. The callback
	/// receives whether the load was confirmed.
	/// </summary>
	static void applyCloudUserData(bool loadConfirmed, Action<bool> callback)
	{
		if (loadConfirmed)
		{
			// 로컬데이터 App폴더 대신 Playtomic폴더에 저장하는 방식 사용
			// 주의: 현재  JsonFileSystem.Instance를 참조하는 모든 함수는 이 구현의 영향을 받는다.
			JsonFileSystem.SetFileSystem(new PlaytomicFileSystem());
			ContextPoolAdapter.LoadAllContext();
			JsonFileSystem.SetFileSystem(new ResourceFileSystem()); // 원래대로 되돌린다.

			ContextPoolAdapter.SaveAllContext(); // 로컬화
		}

		PriveLio.Platform.SafeCallback(callback, loadConfirmed);
	}

	static IEnumerator loadUserDataFromCloudInternal(Action<bool> callback)
	{
		// Passes a null callback and instead waits on isLoading, which LoadAllData sets
		// synchronously before its coroutine starts.
		PlaytomicCloud.LoadAllData(null);

		while (isLoading)
		{
			yield return 0;
		}

		if (PlaytomicCloud.IsLoaded)
		{
			if (PlaytomicCloud.HasKey("lastSavedDevice"))
			{
				var msg = string.Format(
					Locale.GetString("cloud_load_warn"),
					PlaytomicCloud.StringForKey("lastSavedDevice"),
					PlaytomicCloud.StringForKey("lastSavedTime")
					);

				PriveLio.Platform.SystemAlert("PlaytomicCloud", msg, "ok", "cancel", ok =>
				{
					applyCloudUserData(ok, callback);
				});
			}
			else
			{
				applyCloudUserData(true, callback);
			}
		}
		else
		{
			PriveLio.Platform.SafeCallback(callback, false);
		}
	}

	static public void LoadUserDataFromCloud(Action<bool> callback)
	{
		Playtomic.API.StartCoroutine(loadUserDataFromCloudInternal(callback));
	}
	#endregion

	#region player game variable (not user variable)

	/// <summary>
	/// Serialized as the query filter. Its playerid matches the "admin" id used for anonymous
	/// requests.
	/// </summary>
	class QueryFilter
	{
		public string publickey;
		public string playerid = "admin";
		public string name;

		public QueryFilter(string _name)
		{
			this.publickey = PRequest.PUBLICKEY;
			this.name = _name;
		}
	}

	/// <summary>
	/// For "config.level.max", the filter name is "config" and the projection is
	/// {"value.level.max":1}. The reply's value is then walked through "level" and "max". Any
	/// missing step or non-dictionary value yields null, as does a failed request.
	/// </summary>
	static public void LoadGameVariable(string varName, Action<object> callback)
	{
		var postdata = new Dictionary<string, object>();
		postdata.Add("method", "select");

		var fields = varName.Split('.');
		postdata.Add("filter", new QueryFilter(fields[0]));

		if (fields.Length > 1)
		{
			// sub variable query mongodb supports.
			var retrieveFields = new Dictionary<string, object>();
			retrieveFields["value." + string.Join(".", fields.Skip(1).ToArray())] = 1;
			postdata.Add("fields", retrieveFields);
		}

		Playtomic.API.StartCoroutine(SendSaveLoadRequest(SECTION, QUERY, postdata, true,
			(dict, response) =>
			{
				object retObj = null;

				if (dict != null)
				{
					if (dict.ContainsKey(SECTION))
					{
						var slot = dict[SECTION] as Dictionary<string, object>[];

						if (slot != null)
						{
							// Only a non-null slot array is read; its first element supplies the
							// value.
							PriveLio.Diagnostics.Debugger.Assert(slot.Length > 0);
							retObj = slot[0]["value"];

							if (fields.Length > 1)
							{
								for (int i = 1; i < fields.Length; i++)
								{
									var curDic = retObj as Dictionary<string, object>;
									if (curDic == null || !curDic.TryGetValue(fields[i], out retObj))
									{
										retObj = null;
										break;
									}
								}
							}
						}
					}
				}

				if (callback != null)
				{
					callback(retObj);
				}
			}
			)
		);
	}

	/// <summary>
	/// Converts the untyped result to T by round-tripping it through JSON. A null result, or a
	/// request that found nothing, gives null.
	/// </summary>
	static public void LoadGameVariable<T>(string varName, Action<T> callback) where T : class
	{
		LoadGameVariable(varName, dict =>
		{
			if (dict != null && callback != null)
			{
				// incredibly sub-optimal code.
				string jsonString = JsonWriter.Serialize(dict);
				callback(JsonReader.Deserialize<T>(jsonString));
			}
			else if (callback != null)
			{
				callback(null);
			}
		}
		);
	}

	/// <summary>
	/// For "config.level" with val 5, the doc is {"$set":{"value.level":5}}, filtered by name
	/// "config". A name without a dot adds no doc. The callback receives the success flag boxed as
	/// an object.
	/// </summary>
	static public void SaveGameVariable(string varName, object val, Action<object> callback)
	{
		var postdata = new Dictionary<string, object>();
		postdata.Add("method", "update");

		var fields = varName.Split('.');
		PriveLio.Diagnostics.Debugger.Assert(fields.Length > 0);
		postdata.Add("filter", new QueryFilter(fields[0]));

		if (fields.Length > 1)
		{
			// playtomic doesn't support append mode for json, only override mode now.
			// http://www.w3resource.com/mongodb/mongodb-update.php : Embedded/Nested Documents
			var updateFields = new Dictionary<string, object>();
			updateFields["value." + string.Join(".", fields.Skip(1).ToArray())] = val;
			Debug.Log("value." + string.Join(".", fields.Skip(1).ToArray()));

			var doc = new Dictionary<string, object>();
			doc["$set"] = updateFields; // override and create if not exist
			postdata.Add("doc", doc);
		}

		// Uses the same query action as loading; the "update" method in postdata selects the
		// write.
		Playtomic.API.StartCoroutine(SendSaveLoadRequest(SECTION, QUERY, postdata, true,
			(dict, response) =>
			{
				if (!response.success)
				{
					Debug.LogError(response.errormessage);
				}

				if (callback != null)
				{
					callback(response.success);
				}
			}
			)
		);
	}
	#endregion
}
