/*
 * A static Facebook facade whose calls all go to the Prime31 Android plugin or the shared Facebook
 * instance. It handles login, events, purchases, dialogs and graph requests. login builds its read
 * permissions from RemoteConfig, or uses defaults. With no valid local session it logs in straight
 * away. Otherwise it asks the server first and, if the server accepts the session, reports it to
 * FacebookManager as opened without logging in again.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Prime31;

public class FacebookWrapper
{
	public static void init()
	{
		FacebookAndroid.init(true);
	}
	
	public static void logout()
	{
		FacebookAndroid.logout();
	}

	public static void logEvent(string _Event, Dictionary<string, object> _Parameters)
	{
		// It only works in android for now
		FacebookAndroid.logEvent(_Event, _Parameters);
	}

	public static void logPurchase(double _Amount, string _Curency)
	{
		FacebookAndroid.logPurchaseEvent(_Amount, _Curency);
	}
	
	public static string getAccessToken()
	{
		return FacebookAndroid.getAccessToken();		
	}

	public static bool isSessionValid()
	{
		return FacebookAndroid.isSessionValid();
	}

	public static void login(System.Action<string> _completionHandler = null)
	{
		// The remote list is used only if it keeps at least one entry after empty strings are
		// removed. For example, {""} falls back to {"email", "user_friends"}.
		string[] permissions = (RemoteConfig.FBReadPermissionList != null && Utility.RemoveEmptyStrings(RemoteConfig.FBReadPermissionList).Length > 0)
				? RemoteConfig.FBReadPermissionList
				: new string[]{"email", "user_friends"};
		// Filters again, because the remote list was only checked and not cleaned.
		permissions = Utility.RemoveEmptyStrings(permissions);
		
		if(!isSessionValid())
        {			
			FacebookAndroid.loginWithReadPermissions(permissions);
		}
		else
        {
			// check session validity on server
			Facebook.instance.checkSessionValidityOnServer((isValid) =>{
				Print.LogError("Facebook session is valid on server " + isValid);
				if(isValid)
				{
					// The server accepted the session, so the current token is handed over as an
					// opened session and no login dialog is shown.
					FacebookManager.instance.sessionOpened(FacebookWrapper.getAccessToken());
				}
				else
				{
					FacebookAndroid.loginWithReadPermissions(permissions);
				}
			});			
		}
    }
	public static List<object> getSessionPermissions()
	{
		return FacebookAndroid.getSessionPermissions();
	}
	
	public static void reauthorizeWithReadPermissions(string[] _Permissions, System.Action<string> _completionHandler = null)
	{
		// The remote write-permission list, or an empty array, is joined with the given
		// permissions. Empties are removed, and the result is requested as read permissions.
		string[] newReadPermissions = RemoteConfig.FBWritePermissionList != null && RemoteConfig.FBWritePermissionList.Length > 0 
				? RemoteConfig.FBWritePermissionList
				: new string[0];
		newReadPermissions = Utility.RemoveEmptyStrings(Utility.Concat(newReadPermissions, _Permissions));
		FacebookAndroid.loginWithReadPermissions(newReadPermissions);
	}

	public static void validateAccessToken(Action<string, string> _Callback)
	{
		// the new sdk automatically renews the token
		Print.Log("FacebookWrapper.validateAccessToken");
		// Reports success right away with two empty strings, with no request made.
		if(_Callback != null)
			_Callback(string.Empty, string.Empty);		
	}
	
	public static void showDialog(SocialDialogType _DialogType, Dictionary<string, object> _Parameters, System.Action<string> _CompletionHandler = null)
	{
		// A null dictionary becomes an empty one, so the key lookups below cannot throw.
		Dictionary<string, object> parameters = _Parameters ?? new Dictionary<string, object>();
		switch (_DialogType)
		{
			case SocialDialogType.ShareDialog:				
				// The plugin does not allow you to share as user
				FacebookAndroid.showFacebookShareDialog(parameters);
				break;
			case SocialDialogType.GameDialog:
				// build the game request
				FacebookGameRequestContent gameDialogShare = new FacebookGameRequestContent();
								
				if(parameters.ContainsKey("title"))
					gameDialogShare.title = (string)parameters["title"];
				if(parameters.ContainsKey("message"))
					gameDialogShare.message = (string)parameters["message"];
				if(parameters.ContainsKey("to"))
					gameDialogShare.recipients = ((string)parameters["to"]).Split(',').ToList();
				FacebookAndroid.showGameRequestDialog(gameDialogShare);
				break;
		}
		// Called right after the dialog is shown, with an empty string rather than any dialog
		// result.
		if(_CompletionHandler != null)
			_CompletionHandler(string.Empty);
	}

	public static void graphRequest(string _path, HTTPVerb _verb, Action<string, object> _completionHandler)
	{
		// Same request with null parameters.
		FacebookWrapper.graphRequest(_path, _verb, null, _completionHandler);
	}

	public static void graphRequest(string _path, HTTPVerb _verb, Dictionary<string, object> _parameters, Action<string, object> _completionHandler)
	{
		// Every graph request switches on debugRequests on the shared instance.
		Facebook.instance.debugRequests = true;
		Facebook.instance.graphRequest(_path, _verb, _parameters, _completionHandler);
	}
	
	public enum SocialDialogType
	{
		ShareDialog,
		GameDialog
	}
}
