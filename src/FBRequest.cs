using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// request特殊功能
/// </summary>
public class FBRequest {


    /// <summary>
    /// Native graph, game-request and invite calls; each reply is routed back through the callback
    /// key its wrapper registers.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _GraphRequest(string graphPath, string param, string method);

    /// <summary>
    /// 使用游戏聚会邀请好友加入游戏
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="message">消息</param>
    [DllImport("__Internal")]
    private static extern void _GameRequest(string title, string message);


    /// <summary>
    /// 分享APP
    /// </summary>
    /// <param name="url">网址</param>
    /// <param name="previewImageUrl">预览图片URL</param>
    [DllImport("__Internal")]
    private static extern void _AppInvite(string url, string previewImageUrl);

    /// <summary>
    /// Graphs the request.
    /// </summary>
    /// <param name="graphPath">Graph path.</param>
    /// <param name="param">Parameter.</param>
    /// <param name="method">Method <c>GET</c>/<c>POST</c>/<c>DELETE</c></param>
    public static void GraphRequest(string graphPath, string param, string method, FBCommon.delegMessageCallback callback)
    {
        // Registered before the native call so the reply can find the callback; in the macOS
        // editor no request is sent at all.
        FBCommon.RegisterMsgCallback("OnGraphRequest", callback);
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            _GraphRequest(graphPath, param, method);
        }

    }

    /// <summary>
    /// Graphs the post video.
    /// </summary>
    /// <param name="title">Title.</param>
    /// <param name="decsription">Decsription.</param>
    /// <param name="data">Data.</param>
    /// <param name="size">Size.</param>
    /// <param name="callback">Callback.</param>
    public static void GraphPostVideo(string title, string decsription, byte[] data, int size, FBCommon.delegMessageCallback callback) {
        

    }

    /// <summary>
    /// 打开游戏聚会
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="method">消息</param>
    public static void GameRequest(string title, string method, FBCommon.delegMessageCallback callback)
    {
        // The second argument is forwarded as the message text, whatever its parameter name says.
        FBCommon.RegisterMsgCallback("OnGameRequest", callback);
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            _GameRequest(title, method);
        }

    }

    /// <summary>
    /// 分享App
    /// </summary>
    /// <param name="url">使用的网址</param>
    /// <param name="previewImageURL">预览用图片的网址</param>
    public static void AppInvite(string url, string previewImageURL, FBCommon.delegMessageCallback callback)
    {
        // Same order as the other wrappers: register the "OnAppInvite" callback first, then open
        // the native invite only outside the macOS editor.
        FBCommon.RegisterMsgCallback("OnAppInvite", callback);
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            _AppInvite(url, previewImageURL);
        }
    }

}
