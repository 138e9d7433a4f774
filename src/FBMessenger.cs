using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// 使用Messenger 分享、发送讯息
/// </summary>
public class FBMessenger :MonoBehaviour
{

    /// <summary>
    /// Native entry points resolved from the app binary itself via "__Internal", so they exist only
    /// in an iOS player build; every public wrapper below guards the call on the editor platform.
    /// </summary>
    [DllImport("__Internal")]
    private static extern bool _MessengerIsAvailable();
    /// <summary>
    /// 使用Messenger分享连结
    /// </summary>
    /// <param name="url">网址</param>
    /// <param name="title">标题</param>
    /// <param name="imageUrl">图片URL</param>
    /// <param name="descrp">Message的描述</param>
    [DllImport("__Internal")]
    private static extern void _MessengerShareLink(string url, string title, string imageUrl, string descrp);
    /// <summary>
    /// 使用Messenger分享图片到Messenger
    /// </summary>
    /// <param name="imageBytes">图片的Bytes</param>
    /// <param name="imageLength">图片Bytes 的 长度</param>
    [DllImport("__Internal")]
    private static extern void _MessengerSharePhoto(byte[] imageBytes, uint imageLength);

    /// <summary>
    /// 检查Messenger是否有安装
    /// 
    /// Unity Editor上还不能使用
    /// </summary>
    public static bool MessengerIsAvailable()
    {
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            // Only the macOS editor is excluded; running in another editor would still reach the
            // native call.
            return _MessengerIsAvailable();
        }
        // In the macOS editor Messenger is always reported as missing.
        return false;
    }
    /// <summary>
    /// Sends the link by messenger.
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="title">Title.</param>
    /// <param name="imageUrl">Image URL.</param>
    /// <param name="description">Description.</param>
    public static void MessengerShareLink(string url, string title, string imageUrl, string description, FBCommon.delegMessageCallback callback)
    {
        // The callback is registered before the native call so a reply from native code finds it;
        // in the macOS editor it is registered but never invoked by this path.
        FBCommon.RegisterMsgCallback("OnMessenger", callback);
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            _MessengerShareLink(url, title, imageUrl, description);
        }
    }

    /// <summary>
    /// 分享、发送图片到Messenger
    /// </summary>
    /// <param name="imageBytes">图片的Bytes</param>
    /// <param name="imageLength">图片Bytes 的 长度</param>
    public static void MessengerSharePhoto(byte[] imageBytes, uint imageLength, FBCommon.delegMessageCallback callback)
    {
        // Shares the "OnMessenger" key with link sharing, so a newer registration under that key
        // is the one the reply is meant for.
        FBCommon.RegisterMsgCallback("OnMessenger", callback);
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            _MessengerSharePhoto(imageBytes, imageLength);
        }
    }



}
