using UnityEngine;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// 分享功能
/// </summary>
public class FBShare : MonoBehaviour
{

    /// <summary>
    /// 显示分享本文和图片的view
    /// </summary>
    /// <param name="title">标题.</param>
    /// <param name="imageBytes">Array For image of Bytes.</param>
    /// <param name="imageLength">Length of <c>imageBytes</c>.</param>
    [DllImport("__Internal")]
    private static extern void _SharePostWithImage(string title, byte[] imageBytes, Int32 imageLength);

    /// <summary>
    /// 使用FB SDK的分享视图
    /// </summary>
    /// <param name="url">网址</param>
    /// <param name="title">标题</param>
    /// <param name="imageUrl">图片URL</param>
    /// <param name="descrp">描述</param>
    [DllImport("__Internal")]
    private static extern void _SharePostWithImageURL(string url, string title, string imageUrl, string descrp);


    /// <summary>
    /// 使用FB SDK的顶层 分享视图
    /// </summary>
    /// <param name="url">Ｕｒｌ.</param>
    /// <param name="title">標題.</param>
    /// <param name="imageUrl">图片URL.</param>
    /// <param name="descrp">描述</param>
    [DllImport("__Internal")]
    private static extern void _ShareAPIWithImageURL(string url, string title, string imageUrl, string descrp);

    /// <summary>
    /// 显示分享本文和图片的view
    /// </summary>
    /// <param name="title">标题.</param>
    /// <param name="imageBytes"> 图片的Array of Bytes.</param>
    /// <param name="imageLength"> Bytes 的长度.</param>
    public static void SharePostWithImage(string title, byte[] imageBytes, int imageLength, FBCommon.delegMessageCallback callback)
    {
        // All three share methods register under "OnShare", so starting a second share before the
        // first replies replaces its callback.
        FBCommon.RegisterMsgCallback("OnShare", callback);
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.LinuxEditor)
        {
            // imageLength is passed to native code separately from the array, so it must not
            // exceed imageBytes.Length.
            _SharePostWithImage(title, imageBytes, imageLength);
        }
    }

    /// <summary>
    /// 显示分享文章、URL和图片
    /// </summary>
    /// <param name="url">网址.</param>
    /// <param name="title">标题.</param>
    /// <param name="imageUrl">图片URL.</param>
    /// <param name="descrpiption">描述.</param>
    public static void SharePostWithImageURL(string url, string title, string imageUrl, string descrpiption, FBCommon.delegMessageCallback callback)
    {
        FBCommon.RegisterMsgCallback("OnShare", callback);
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.LinuxEditor)
        {
            // Arguments are passed through unchanged; nothing here checks them for null or empty
            // values.
            _SharePostWithImageURL(url, title, imageUrl, descrpiption);
        }
    }

    /// <summary>
    /// 使用FB的SDK做顶级视图
    /// </summary>
    /// <param name="url">Ｕｒｌ.</param>
    /// <param name="title">標題.</param>
    /// <param name="imageUrl">图片URL.</param>
    /// <param name="descrpiption">描述</param>
    public static void ShareAPIWithImageURL(string url, string title, string imageUrl, string descrpiption, FBCommon.delegMessageCallback callback)
    {
        // Same "OnShare" key and the same editor guard as the other share wrappers.
        FBCommon.RegisterMsgCallback("OnShare", callback);
        if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.LinuxEditor)
        {
            _ShareAPIWithImageURL(url, title, imageUrl, descrpiption);
        }
    }

}
