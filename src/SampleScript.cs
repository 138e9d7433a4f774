/*
 * Demo MonoBehaviour that drives the FB facade from immediate-mode buttons. Start initializes FB
 * with debug on, and OnGUI redraws three columns of buttons every frame: Graph API calls, requests
 * and shares, and Messenger shares. Results come back through the On* handlers, which mostly log
 * them. A successful login chains a GET request for the user's id and name.
 */
using UnityEngine;
using System.Collections.Generic;

public class SampleScript : MonoBehaviour
{
	/// <summary>
	/// Also decides whether a missing Messenger app is reported in a popup as well as in the log.
	/// </summary>
	private bool debugMode;

	// Use this for initialization
	private void Start()
	{	
		// Start runs before the first OnGUI, so the native callback is installed before any button
		// can register a callback.
		this.debugMode = true;
		FB.Init(this.debugMode);		
	}

	private void OnGUI()
	{
		//----------------------------------------------------------------------------------------
		//GraphAPI
		var _offsetX = 50;
		var _offsetY = 0;
		var _buttonHeight = 120;
		var _buttonCount = 1;

		// Asked again every frame, so only one of Login or Logout is drawn, in the first slot.
		bool isLogged = FB.IsLogged();

		if(!isLogged)
			if(GUI.Button(new Rect(_offsetX, _offsetY + _buttonHeight * _buttonCount++, 200, 100), new GUIContent("Login")))
				FB.Login("FBLogin_Native", OnLogin);

		if(isLogged)
			if(GUI.Button(new Rect(_offsetX, _offsetY + _buttonHeight * _buttonCount++, 200, 100), new GUIContent("Logout")))
				FB.Logout();

		
		if(GUI.Button(new Rect(_offsetX, _offsetY + _buttonHeight * _buttonCount++, 200, 100), new GUIContent("Post via GraphAPI")))
		{			
			Dictionary<string, string> _dict = new Dictionary<string, string>();
			_dict.Add("message", "Hello!");
			_dict.Add("link", "https://unity3d.com");			

			string _param = FB.DictToString(_dict);

			// No callback is given, so the graph reply is dropped.
			FB.GraphRequest("me/feed", _param, "POST");
		}		

		if(GUI.Button(new Rect(_offsetX, _offsetY + _buttonHeight * _buttonCount++, 200, 100), new GUIContent("VideoPost from app resources")))
		{
			FB.PopUp("Warning", "Available in only Pro version");
			// Returning ends OnGUI for this frame, so the buttons after this one are not drawn in
			// the frame it is pressed.
			return;
		}
		
		if(GUI.Button(new Rect(_offsetX, _offsetY + _buttonHeight * _buttonCount++, 200, 100), new GUIContent("VideoPost from Media library")))
		{
			FB.PopUp("Warning", "Available in only Pro version");
			return;
		}

		//----------------------------------------------------------------------------------------
		//FB.Requests
		_offsetX = 300;
		_buttonCount = 1;

		if(GUI.Button(new Rect(_offsetX, _offsetY + _buttonHeight * _buttonCount++, 200, 100), new GUIContent("GameRequest")))
		{			
			string title = "Request title";
			string message = "Request message";			

			FB.GameRequest(title, message, OnGameRequest);
		}

		if(GUI.Button(new Rect(_offsetX, _offsetY + _buttonHeight * _buttonCount++, 200, 100), new GUIContent("AppInvite")))
		{			
			// The AppInvite title and message arguments here carry an app-link page URL and an
			// image URL.
			string title = "https://yourdomain.com/applinks.html";
			string message = "http://images.example/uploads/white-cat-640x360.jpg";
			
			FB.AppInvite(title, message, OnAppInvite);
		}

		//----------------------------------------------------------------------------------------
		//Post with image
		if(GUI.Button(new Rect(_offsetX, _offsetY + _buttonHeight * _buttonCount++, 200, 100), new GUIContent("Share screenshot")))
		{
			// Skipped in the macOS editor, where the share call would not reach native code.
			if(Application.platform != RuntimePlatform.OSXEditor)
			{
				RenderTexture _renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
				Texture2D _screenshotTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

				// Every camera renders in turn into the one texture, and each target is cleared
				// afterwards so the camera draws to the screen again.
				foreach(Camera _camera in Camera.allCameras)
				{
					_camera.targetTexture = _renderTexture;
					_camera.Render();
					_camera.targetTexture = null;
				}
					
				// ReadPixels copies from the active render texture, so it must be made active
				// first; it is cleared afterwards so later reads do not use a destroyed texture.
				RenderTexture.active = _renderTexture;
				_screenshotTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);

				Camera.main.targetTexture = null;
				RenderTexture.active = null;
				Destroy(_renderTexture);

				// The texture made for the capture is destroyed once encoded, so presses do not
				// pile up textures.
				byte[] bytes = _screenshotTexture.EncodeToPNG();		
				Destroy(_screenshotTexture);

				string title = "https://unity3d.com";
				// The PNG byte count is passed as the image length.
				FB.SharePostWithImage(title, bytes, bytes.Length);
				
			}
		}
		
		if(GUI.Button(new Rect(_offsetX, _offsetY + _buttonHeight * _buttonCount++, 200, 100), new GUIContent("Share web image")))
		{
			string url = "https://unity3d.com";
			string title = "Test title";
			string imageUrl = "http://images.example/uploads/white-cat-640x360.jpg";
			string description = "Description";

			//OnGraphRequest will be never called for shares that go through either the Share Dialog or native mobile shares.
			FB.SharePostWithImageURL(url, title, imageUrl, description);
			
		}

		//----------------------------------------------------------------------------------------
		//Facebook.Messenger
		_offsetX = 550;
		_buttonCount = 1;

		if(GUI.Button(new Rect(_offsetX, _offsetY + _buttonHeight * _buttonCount++, 200, 100), new GUIContent("Messenger. Share web image")))
		{
			string url = "https://unity3d.com";
			string title = "Title";
			string imageUrl = "http://images.example/uploads/white-cat-640x360.jpg";
			string description = "Description";

			// Shares only when the Messenger app is present; otherwise the failure is logged, and
			// also shown in a popup with mode 1 when debugMode is on.
			if(FB.MessengerIsAvailable())
			{
				//OnMessenger will be never called for shares that go through either the Share Dialog or native mobile shares.
				FB.MessengerLink(url, title, imageUrl, description);
			}
			else{

				Debug.Log("Facebook Messenger is not installed");
				
				if(this.debugMode)
					FB.PopUp("Error", "Facebook Messenger is not installed", 1);
			}
		}
		
		if(GUI.Button(new Rect(_offsetX, _offsetY + _buttonHeight * _buttonCount++, 200, 100), new GUIContent("Messenger. Share screenshot")))
		{
			if(Application.platform != RuntimePlatform.OSXEditor)
			{				
				if(FB.MessengerIsAvailable())
				{
					//OnMessenger will be called only in screenshot case.

					RenderTexture _renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
					Texture2D _screenshotTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

					foreach(Camera _camera in Camera.allCameras)
					{
						_camera.targetTexture = _renderTexture;
						_camera.Render();
						_camera.targetTexture = null;
					}
				
					RenderTexture.active = _renderTexture;
					_screenshotTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);

					Camera.main.targetTexture = null;
					RenderTexture.active = null;
					Destroy(_renderTexture);

					byte[] bytes = _screenshotTexture.EncodeToPNG();
					Destroy(_screenshotTexture);

					// Cast because MessengerSharePhoto takes its length as uint.
					FB.MessengerSharePhoto(bytes, (uint)bytes.Length);
				}
				else{
				
					Debug.Log("Facebook Messenger is not installed");
					
					if(this.debugMode)
						FB.PopUp("Error", "Facebook Messenger is not installed", 1);
				}
			}
		}
	}

	/// <summary>
	/// Receives the login reply via the cbKeyLogin entry; on success it requests the current user's
	/// id and name, which DictToString turns into {"fields":"id, name","":""}. Type values other
	/// than the three handled ones are ignored.
	/// </summary>
	private void OnLogin(string type, string message)
	{
		switch(type)
		{
			case FB.callbackResponseTypeSuccess:
			{
				Dictionary<string, string> _param = new Dictionary<string, string>();
				_param.Add("fields", "id, name");

				string _queryParam = FB.DictToString(_param);
				
				FB.GraphRequest("me", _queryParam, "GET", OnGraphRequest);

				break;
			}
			case FB.callbackResponseTypeError:{
				Debug.LogFormat("Login is failed: {0}", message);
				break;
			}
			case FB.callbackResponseTypeCancel: {
				Debug.Log("Login is cancelled");
				break;
			}
		}
	}

	/// <summary>
	/// Image bytes are shared as a post and video bytes are posted through the Graph API, each with
	/// the size passed in; callbackResponseTypeCancel is reused here as a data type value.
	/// </summary>
	private void OnGetMediaData(string type, byte[] data, int size)
	{
		switch(type)
		{
			case FB.callbackDataImageData:
			{
				FB.SharePostWithImage("Image from media library", data, size);
				break;
			}
			case FB.callbackDataVideoData:
			{
				FB.GraphPostVideo("Video from media library", "Look at this!", data, size);
				break;
			}
			case FB.callbackResponseTypeCancel:
			{
				Debug.LogFormat("OnGetMediaData is canceled: {0}", type);
				break;
			}
		}
	}

	/// <summary>
	/// Both outcomes reach a case, but neither case acts on the message.
	/// </summary>
	private void OnGraphRequest(string type, string message)
	{
		switch(type)
		{
			case FB.callbackResponseTypeSuccess:{
				break;
			}
			case FB.callbackResponseTypeError:{
				break;
			}
		}
	}
	
	/// <summary>
	/// Logs the message for success, error and cancel; any other type is ignored.
	/// </summary>
	private void OnGameRequest(string type, string message)
	{
		switch(type)
		{
			case FB.callbackResponseTypeSuccess:{
				Debug.LogFormat("OnGameRequest. Successful: {0}", message);
				break;
			}
			case FB.callbackResponseTypeError:{
				Debug.LogFormat("OnGameRequest. Error: {0}", message);
				break;
			}
			case FB.callbackResponseTypeCancel:{
				Debug.LogFormat("OnGameRequest. Cancelled: {0}", message);
				break;
			}
		}
	}	

	/// <summary>
	/// Same handling as OnGameRequest, with the AppInvite prefix in the log.
	/// </summary>
	private void OnAppInvite(string type, string message)
	{
		switch(type)
		{
			case FB.callbackResponseTypeSuccess:{
				Debug.LogFormat("OnAppInvite. Successful: {0}", message);
				break;
			}
			case FB.callbackResponseTypeError:{
				Debug.LogFormat("OnAppInvite. Error: {0}", message);
				break;
			}
			case FB.callbackResponseTypeCancel:{
				Debug.LogFormat("OnAppInvite. Cancelled: {0}", message);
				break;
			}
		}
	}

	/// <summary>
	/// Handles success and error only; a cancel type falls through the switch without logging.
	/// </summary>
	private void OnVideoPost(string type, string message)
	{
		switch(type)
		{
			case FB.callbackResponseTypeSuccess:{
				Debug.LogFormat("OnVideoPost. Successful: {0}", message);			
				break;
			}
			case FB.callbackResponseTypeError:{
				Debug.LogFormat("OnVideoPost. Error: {0}", message);
				break;
			}
		}
	}
}
