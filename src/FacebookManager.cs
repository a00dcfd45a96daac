/*
 * Wraps the Facebook SDK calls the game uses: sign-in, reading the player's own id and name,
 * listing friends, and sending app requests. Profile and friends are written into the shared
 * static fields, which callers read once their callback fires. GetMyProfileInfo signs in first
 * when needed, while GetMyFriends calls the API directly. A failed profile or friends request only
 * logs, so those callbacks run only on success.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// The methods below fill only fbId and nickname; UIFacebookFriendItem also reads rank, position,
/// isOnline and gameID.
/// </summary>
public class FacebookProfileInfo {
	public string fbId;
	public int rank;
	public string nickname;
	public uint gameID;
	public int position;
	public bool isOnline;
}

/// <summary>
/// The player's sign-in: his own profile and his friends, keyed by their sign-in id.
/// </summary>
public static class FacebookManager {

	public static FacebookProfileInfo myFacebookProfile = new FacebookProfileInfo();
	/// <summary>
	/// Kept sorted by id string; assigning by key replaces a duplicate id instead of throwing.
	/// </summary>
	public static SortedList<string, FacebookProfileInfo> myFacebookFriends = new SortedList<string, FacebookProfileInfo>();

	/// <summary>
	/// Calls back only once the player is signed in.
	/// </summary>
	public static void Login(Action onLoggedIn){
		FB.LogInWithReadPermissions(new List<string>{ "public_profile", "user_friends" }, result => {
			if(FB.IsLoggedIn){
				onLoggedIn();
			}else{
				Debug.Log("Facebook login failed : " + result.Error);
			}
		});
	}

	public static void GetMyProfileInfo(Action callback){
		if(!FB.IsLoggedIn){
			// Retries itself after sign-in succeeds; if sign-in fails, callback never runs.
			Login(() => GetMyProfileInfo(callback));
			return;
		}
		FB.API("me?fields=id,name", HttpMethod.GET, result => {
			if(!string.IsNullOrEmpty(result.Error)){
				Debug.Log("Facebook profile failed : " + result.Error);
				return;
			}
			myFacebookProfile.fbId = result.ResultDictionary["id"].ToString();
			myFacebookProfile.nickname = result.ResultDictionary["name"].ToString();
			callback();
		});
	}

	public static void GetMyFriends(Action callback){
		FB.API("me/friends?fields=id,name", HttpMethod.GET, result => {
			if(!string.IsNullOrEmpty(result.Error)){
				Debug.Log("Facebook friends failed : " + result.Error);
				return;
			}
			// Cleared only after a successful reply, so the list holds just the latest friends; on
			// error the previous list stays.
			myFacebookFriends.Clear();
			foreach(object item in (List<object>)result.ResultDictionary["data"]){
				Dictionary<string, object> friend = (Dictionary<string, object>)item;
				string id = friend["id"].ToString();
				myFacebookFriends[id] = new FacebookProfileInfo{ fbId = id, nickname = friend["name"].ToString() };
			}
			callback();
		});
	}

	public static void AppInvite(string url, string imageUrl, Action<int> invited){
		FB.AppRequest(url, result => {
			// Counts the recipient ids in the reply and always reports that count, even when it is
			// zero.
			int count = 0;
			foreach(string id in result.To){
				count++;
			}
			invited(count);
		});
	}
}
