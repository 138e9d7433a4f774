/*
 * Bridges managed calls to native functions linked into the app and routes their asynchronous
 * results back by string key. Each operation first stores the caller's delegate under a fixed key
 * such as cbKeyLogin, then calls the native function. When the native side later calls _msg_push
 * with that key, MsgCallbackManager finds the delegate and passes it the type and message. In the
 * macOS editor native calls are skipped, so callbacks are stored but never fire.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class FBCommon : MonoBehaviour
{
	///////////////////////////////////////////////////
	//#FB.common
	[DllImport ("__Internal")]
	static extern bool	_IsLogged();

	[DllImport ("__Internal")]
	static extern void 	_Login(string mode);

	[DllImport ("__Internal")]
	static extern void 	_Logout();

	[DllImport ("__Internal")]
	static extern void 	_SetDebugMode(bool debugMode);

	[DllImport ("__Internal")]
	static extern void 	_PopUpWindow(string title, string message, int mode);
	///////////////////////////////////////////////////

	///////////////////////////////////////////////////
	//#dll_callback
	private delegate void msgDllCallback(string callbackKey, string type, string message);

	/// <summary>
	/// Gives native code the function pointer it calls with a callback key, a response type and a
	/// message.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void _set_msg_callback(msgDllCallback callback);

	private delegate void dataDllCallback(string callbackKey, string type, IntPtr in_buffer, int in_length);
	///////////////////////////////////////////////////

	public const string cbKeyDataMediaLibrary = "OnKeyDataMediaLibrary";

	/// <summary>
	/// Keys the native side must send back as callbackKey for the matching registered delegate to
	/// run.
	/// </summary>
	public const string cbKeyLogin = "OnLogin";
	public const string cbKeyLogout = "OnLogout";	
	public const string cbKeyGraphRequest = "OnGraphRequest";
	public const string cbKeyGraphVideoPost = "OnGraphVideoPost";	
	public const string cbKeyShare = "OnShare"; //api or share
	public const string cbKeyMessenger = "OnMessenger";
	public const string cbKeyGameRequest = "OnGameRequest";
	public const string cbKeyAppInvite = "OnAppInvite";

	//mesgs
	////////////////////////////////////////////////////////////////
	public static Dictionary<string, delegMessageCallback> dictMessageCallbacks = new Dictionary<string, delegMessageCallback>();
	public delegate void delegMessageCallback(string type, string message);
	/// <summary>
	/// Kept in a static field so the delegate handed to native code stays referenced and is not
	/// garbage collected while native code still holds its pointer.
	/// </summary>
	private static msgDllCallback msg_dll_callback;

	//data 
	//not using it now
	////////////////////////////////////////////////////////////////
	public static Dictionary<string, delegDataCallback> dictDataCallbacks = new Dictionary<string, delegDataCallback>();
	public delegate void delegDataCallback(string type, byte[] data, int size);
	private static dataDllCallback data_dll_callback;

	public static void Init(bool pDebug)
	{
		// The __Internal functions are not available in the macOS editor, so every call into them
		// is skipped there.
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			_SetDebugMode(pDebug);

			// New dictionaries discard every callback registered before Init, so registrations
			// only count after it.
			dictMessageCallbacks = new Dictionary<string, delegMessageCallback>();
			dictDataCallbacks = new Dictionary<string, delegDataCallback>();

			msg_dll_callback = _msg_push;

			_set_msg_callback(msg_dll_callback);
		}
	}

	/// <summary>
	/// Returns false in the macOS editor without asking native code.
	/// </summary>
	public static bool IsLogged()
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			return _IsLogged();
		}
		else
			return false;
	}

	public static void Login(string mode, delegMessageCallback callback)
	{
		// Registered even in the editor, where no reply ever comes; a null callback is stored as
		// well and skipped at dispatch.
		RegisterMsgCallback(cbKeyLogin, callback);

		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			_Login(mode);
		}
	}	

	public static void Logout(delegMessageCallback callback)
	{
		RegisterMsgCallback(cbKeyLogout, callback);
	
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			_Logout();
		}
	}

	public static void GetContentFromMediaLibrary(delegDataCallback callback)
	{
	}

	public static void PopUp(string title, string message, int mode)
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			_PopUpWindow(title, message, mode);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof (msgDllCallback)) ]
	private static void _msg_push(string callbackKey, string type, string message)
	{
		MsgCallbackManager(callbackKey, type, message);
	}
	
	[MonoPInvokeCallbackAttribute(typeof (dataDllCallback)) ]
	private static void _data_push(string callbackKey, string type, IntPtr in_buffer, int in_length)
	{
	}

	//#callbacks
	////////////////////////////////////////////////////////////////
	public static void RegisterMsgCallback(string key, delegMessageCallback callback)
	{
		// One delegate per key: a later registration replaces the earlier one, so if Login is
		// called twice before any reply, every reply goes to the newer callback.
		if(dictMessageCallbacks.ContainsKey(key))
			dictMessageCallbacks[key] = callback;
		else
			dictMessageCallbacks.Add(key, callback);
	}
	
	/// <summary>
	/// Stops at the first entry whose key equals callbackKey; an unknown key does nothing. The
	/// entry stays after it runs, so a later message with the same key reaches the same delegate
	/// again.
	/// </summary>
	private static void MsgCallbackManager(string callbackKey, string type, string message)
	{
		foreach(KeyValuePair<string, delegMessageCallback> callback in dictMessageCallbacks)
		{
			if(callback.Key == callbackKey)
			{
				if(callback.Value != null)
					callback.Value(type, message);
				break;
			}
		}
	}

	/// <summary>
	/// Same replace-or-add rule as RegisterMsgCallback, for byte-array results.
	/// </summary>
	public static void RegisterDataCallback(string key, delegDataCallback callback)
	{
		if(dictDataCallbacks.ContainsKey(key))
			dictDataCallbacks[key] = callback;
		else
			dictDataCallbacks.Add(key, callback);
	}

	private static void DataCallbackManager(string callbackKey, string type, byte[] data, int size)
	{
		foreach(KeyValuePair<string, delegDataCallback> callback in dictDataCallbacks)
		{
			if(callback.Key == callbackKey)
			{
				if(callback.Value != null)
					callback.Value(type, data, size);
				break;
			}
		}
	}
}
