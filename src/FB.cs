/*
 * Static facade for the app: each public method passes its arguments unchanged to FBCommon,
 * FBRequest, FBShare or FBMessenger. Results arrive later through the optional delegate given as
 * the last argument. The string constants are the type values those delegates receive and the
 * modes Login accepts. Init must run first, because FBCommon.Init installs the native callback and
 * replaces the callback dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks static methods that are handed to native code as callbacks; FBCommon puts it on _msg_push
/// and _data_push with the delegate type each one matches.
/// </summary>
public class MonoPInvokeCallbackAttribute : System.Attribute {
	private Type type;
	public MonoPInvokeCallbackAttribute( Type t ) {type = t;}
}

public class FB : ScriptableObject {

	/// <summary>
	/// Values of the type argument a message callback receives; SampleScript switches on them to
	/// tell success, error and cancel apart.
	/// </summary>
	public const string callbackResponseTypeSuccess = "ResponseTypeSuccess";
	public const string callbackResponseTypeError = "ResponseTypeError";
	public const string callbackResponseTypeCancel = "ResponseTypeCancel";
	/// <summary>
	/// Type values for a data callback, telling whether the bytes are an image or a video.
	/// </summary>
	public const string callbackDataImageData = "ResponseDataIs_Image";
	public const string callbackDataVideoData = "ResponseDataIs_Video";
	
	/// <summary>
	/// Mode strings for Login; SampleScript passes the literal "FBLogin_Native", which equals
	/// login_Native.
	/// </summary>
	public const string login_SystemAccount = "FBLogin_SystemAccount";
	public const string login_WebPopUp = "FBLogin_WebPopUp";
	public const string login_Native = "FBLogin_Native";

	public static void Init(bool debug = false)
	{
		FBCommon.Init(debug);
	}

	public static bool IsLogged()
	{
		return FBCommon.IsLogged();
	}

	public static void Login(string mode, FBCommon.delegMessageCallback callback = null)
	{
		FBCommon.Login(mode, callback);
	}
	
	public static void Logout(FBCommon.delegMessageCallback callback = null)
	{
		FBCommon.Logout(callback);
	}

	public static void GetContentFromMediaLibrary(FBCommon.delegDataCallback callback = null)
	{
		FBCommon.GetContentFromMediaLibrary(callback);
	}

	public static void PopUp(string title, string message, int mode = 0)
	{
		FBCommon.PopUp(title, message, mode);
	}
	/*		
	GraphAPI_mode: GET,POST,DELETE
	 example FB.GraphRequest("user_mediapage", null, "GET") 
	*/
	public static void GraphRequest(string graphPath, string param, string method, FBCommon.delegMessageCallback callback = null)
	{
		FBRequest.GraphRequest(graphPath, param, method, callback);
	}	

	/// <summary>
	/// The byte count is passed alongside the array rather than read from it.
	/// </summary>
	public static void GraphPostVideo(string title, string description, byte[] videoData, int videoDataSize, FBCommon.delegMessageCallback callback = null)
	{
		FBRequest.GraphPostVideo(title, description, videoData, videoDataSize, callback);
	}

	public static void GameRequest(string title, string message, FBCommon.delegMessageCallback callback = null)
	{
		FBRequest.GameRequest(title, message, callback);
	}

	public static void AppInvite(string title, string message, FBCommon.delegMessageCallback callback = null)
	{
		FBRequest.AppInvite(title, message, callback);
	}

	public static void SharePostWithImage(string title, byte[] imageBytes, int imageLength, FBCommon.delegMessageCallback callback = null)
	{
		FBShare.SharePostWithImage(title, imageBytes, imageLength, callback);
	}

	public static void SharePostWithImageURL(string url, string title, string imageUrl, string description, FBCommon.delegMessageCallback callback = null)
	{
		FBShare.SharePostWithImageURL(url, title, imageUrl, description, callback);
	}

	public static void ShareAPIWithImageURL(string url, string title, string imageUrl, string description, FBCommon.delegMessageCallback callback = null)
	{
		FBShare.ShareAPIWithImageURL(url, title, imageUrl, description, callback);
	}

	public static bool MessengerIsAvailable()
	{
		return FBMessenger.MessengerIsAvailable();
	}

	public static void MessengerLink(string url, string title, string imageUrl, string description, FBCommon.delegMessageCallback callback = null)
	{
		FBMessenger.MessengerShareLink(url, title, imageUrl, description, callback);
	}

	public static void MessengerSharePhoto(byte[] imageBytes, uint imageLength, FBCommon.delegMessageCallback callback = null)
	{
		FBMessenger.MessengerSharePhoto(imageBytes, imageLength, callback);
	}

	/// <summary>
	/// Builds a flat JSON-style object by putting each key and value between quotes as they are,
	/// then closes with an empty "":"" pair that absorbs the comma left after the last real entry.
	/// One entry fields=id gives {"fields":"id","":""}, an empty dictionary gives {"":""}, and a
	/// null one throws on dict.Keys.
	/// </summary>
	public static string DictToString(Dictionary<string,string> dict)
	{		
		string ret = "{";
		foreach(string key in dict.Keys)
			ret += "\""+key+"\""+":"+"\""+dict[key]+"\"" + ",";
		
		ret += "\"\""+":"+"\"\"}";
		return ret;
	}
}
