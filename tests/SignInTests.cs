/*
 * Drives the sign-in plugin through its static FB calls and checks two kinds of output. Callbacks
 * made by Reply add "name type message" lines to the replies list, and each test compares that
 * list with what it expects. Printed catches what goes to standard output, both through the
 * process's descriptor 1 and through Console. Most tests call FB.Init and then set the login state
 * with Login or Logout before a request, because the reply differs when logged in and when logged
 * out. The button tests build the sample screen with Sample and then click its labels through
 * GUI.Click.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

/// <summary>The sign-in plugin (FB and its parts) over its native stand-in, and the sample screen's buttons.</summary>
public class SignInTests : EngineTest
{
    /// <summary>
    /// These libc calls let Printed point descriptor 1 at a file and restore it afterwards. They
    /// also let the Messenger cases set an environment variable around a single click.
    /// </summary>
    [DllImport("libc")] static extern int dup(int fd);
    [DllImport("libc")] static extern int dup2(int fd, int fd2);
    [DllImport("libc")] static extern int close(int fd);
    [DllImport("libc")] static extern int setenv(string name, string value, int overwrite);
    [DllImport("libc")] static extern int unsetenv(string name);

    /// <summary>The lines the scripts and the native side print on standard output while act runs.</summary>
    static string[] Printed(Action act)
    {
        // Console keeps its own copy of the output descriptor, so the scripts' log is caught apart.
        string path = Path.GetTempFileName();
        // Collects everything written through Console while act runs, because Console keeps a
        // writer apart from descriptor 1.
        var log = new StringWriter();
        TextWriter console = Console.Out;
        // Keeps a copy of the real stdout descriptor. The finally block can put it back with this
        // copy; without it, descriptor 1 would stay on a temp file that the using block has
        // already closed.
        int saved = dup(1);
        using (FileStream file = File.OpenWrite(path))
        {
            // From here on, native writes to descriptor 1 land in the temp file.
            dup2((int)file.SafeFileHandle.DangerousGetHandle(), 1);
            Console.SetOut(log);
            try { act(); }
            finally { Console.SetOut(console); dup2(saved, 1); close(saved); }
        }
        // File lines come first and Console lines after them, so the order between the two sources
        // is lost and callers check with Contains. Split('\n') leaves an empty last entry when the
        // log ends in a newline.
        string[] lines = File.ReadAllLines(path).Concat(log.ToString().Split('\n')).ToArray();
        File.Delete(path);
        return lines;
    }

    /// <summary>
    /// xUnit makes a new instance for each test, so this list starts empty every time.
    /// </summary>
    readonly List<string> replies = new List<string>();
    /// <summary>
    /// For example, Reply("login") called with ResponseTypeSuccess and "FBLogin_WebPopUp" adds
    /// "login ResponseTypeSuccess FBLogin_WebPopUp".
    /// </summary>
    FBCommon.delegMessageCallback Reply(string name) => (type, message) => replies.Add(name + " " + type + " " + message);

    /// <summary>
    /// Each job gets fixed arguments, and the expected texts in the theory below are built from
    /// them. SharePostWithImage passes a 5-byte array with a length of 3, and its reply says "3
    /// bytes", so the length argument is what is reported.
    /// </summary>
    static readonly Dictionary<string, Action<FBCommon.delegMessageCallback>> Requests = new Dictionary<string, Action<FBCommon.delegMessageCallback>>
    {
        ["GraphRequest"] = cb => FB.GraphRequest("me/scores", "{\"score\":\"90\"}", "POST", cb),
        ["GameRequest"] = cb => FB.GameRequest("Race", "Join me", cb),
        ["AppInvite"] = cb => FB.AppInvite("https://app.example", "https://app.example/car.jpg", cb),
        ["SharePostWithImage"] = cb => FB.SharePostWithImage("Lap", new byte[5], 3, cb),
        ["SharePostWithImageURL"] = cb => FB.SharePostWithImageURL("https://app.example", "Lap", "https://app.example/car.jpg", "Best", cb),
        ["ShareAPIWithImageURL"] = cb => FB.ShareAPIWithImageURL("https://app.example", "Lap", "https://app.example/car.jpg", "Best", cb),
        ["MessengerLink"] = cb => FB.MessengerLink("https://app.example", "Lap", "https://app.example/car.jpg", "Best", cb),
        ["MessengerSharePhoto"] = cb => FB.MessengerSharePhoto(new byte[4], 4, cb),
    };

    [Fact]
    public void LoginAndLogoutChangeTheStateAndReplyToTheirCallbacks()
    {
        // Logout straight after Init sets a known logged-out start, whatever state an earlier test
        // left in the static plugin.
        FB.Init();
        FB.Logout();
        Assert.False(FB.IsLogged());
        FB.Login(FB.login_WebPopUp, Reply("login"));
        Assert.True(FB.IsLogged());
        FB.Logout(Reply("logout"));
        Assert.False(FB.IsLogged());
        // Logout's reply carries an empty message, so its entry ends in a space.
        Assert.Equal(new[] { "login ResponseTypeSuccess FBLogin_WebPopUp", "logout ResponseTypeSuccess " }, replies);
    }

    [Theory]
    [InlineData("GraphRequest", "POST me/scores {\"score\":\"90\"}")]
    [InlineData("GameRequest", "Race: Join me")]
    [InlineData("AppInvite", "https://app.example https://app.example/car.jpg")]
    [InlineData("SharePostWithImage", "Lap, 3 bytes")]
    [InlineData("SharePostWithImageURL", "Lap: https://app.example https://app.example/car.jpg Best")]
    [InlineData("ShareAPIWithImageURL", "Lap: https://app.example https://app.example/car.jpg Best")]
    [InlineData("MessengerLink", "Lap: https://app.example https://app.example/car.jpg Best")]
    [InlineData("MessengerSharePhoto", "4 bytes")]
    public void EachRequestAnswersItsCallbackWithAnErrorLoggedOutAndWhatWasAskedLoggedIn(string job, string asked)
    {
        FB.Init();
        FB.Logout();
        // Logged out, the reply is an error whose message puts "not logged in: " in front of the
        // asked text.
        Requests[job](Reply("out"));
        // This login has no callback, so only the two request replies reach the list.
        FB.Login(FB.login_Native);
        Requests[job](Reply("in"));
        Assert.Equal(new[] { "out ResponseTypeError not logged in: " + asked, "in ResponseTypeSuccess " + asked }, replies);
    }

    [Fact]
    public void ALaterCallbackUnderTheSameKeyReplacesTheEarlierAndUnknownKeysOrNullCallbacksAreIgnored()
    {
        FB.Init();
        FB.Login(FB.login_Native);
        FB.ShareAPIWithImageURL("u", "first", "i", "d", Reply("first"));
        FB.SharePostWithImageURL("u", "second", "i", "d", Reply("second"));
        // The null callback must add nothing to replies.
        FB.SharePostWithImage("third", new byte[1], 1, null);
        // What the native side calls with its replies.
        typeof(FBCommon).GetMethod("_msg_push", BindingFlags.NonPublic | BindingFlags.Static)
            .Invoke(null, new object[] { "OnUnknown", FB.callbackResponseTypeSuccess, "x" });
        // The null callback and the reply pushed under "OnUnknown" through the non-public
        // _msg_push leave only these two entries.
        Assert.Equal(new[] { "first ResponseTypeSuccess first: u i d", "second ResponseTypeSuccess second: u i d" }, replies);
    }

    [Fact]
    public void PopUpShowsItsTitleAndMessage()
    {
        FB.Init();
        // PopUp answers through printed output, not through a callback, so its title, message and
        // mode are looked for in the captured lines.
        Assert.Contains("[signin] _PopUpWindow Race over: New record (mode 1)", Printed(() => FB.PopUp("Race over", "New record", 1)));
    }

    [Fact]
    public void TheMacEditorSkipsTheNativeSide()
    {
        // The platform is set before Init(true) so that Init sees the Mac editor. Every call runs
        // inside Printed, so any native print would show up among the lines.
        Application.platform = RuntimePlatform.OSXEditor;
        string[] printed = Printed(() =>
        {
            FB.Init(true);
            FB.Login(FB.login_Native, Reply("login"));
            Assert.False(FB.IsLogged());
            Assert.False(FB.MessengerIsAvailable());
            FB.PopUp("a", "b");
        });
        Assert.Empty(replies);
        Assert.DoesNotContain(printed, l => l.StartsWith("[signin]"));
    }

    [Theory]
    [InlineData(RuntimePlatform.WindowsEditor)]
    [InlineData(RuntimePlatform.LinuxEditor)]
    public void EveryEditorSkipsTheNativeShare(RuntimePlatform editor)
    {
        // Unlike the Mac case, Init runs before the platform changes. Only the three share calls
        // are expected to stay silent in the Windows and Linux editors.
        FB.Init();
        Application.platform = editor;
        foreach (string job in new[] { "SharePostWithImage", "SharePostWithImageURL", "ShareAPIWithImageURL" }) Requests[job](Reply(job));
        Assert.Empty(replies);
    }

    [Fact]
    public void DictToStringWritesEachPairAndClosesWithAnEmptyOne()
    {
        // Each pair is written as "k":"v" with commas between pairs, and an empty pair always
        // closes the object. An empty dictionary therefore gives only that empty pair.
        Assert.Equal("{\"a\":\"1\",\"b\":\"2\",\"\":\"\"}", FB.DictToString(new Dictionary<string, string> { { "a", "1" }, { "b", "2" } }));
        Assert.Equal("{\"\":\"\"}", FB.DictToString(new Dictionary<string, string>()));
    }

    /// <summary>The sample screen with the scene's main camera, started: Start inits the plugin in debug mode.</summary>
    static void Sample()
    {
        // The camera carries the MainCamera tag. The Step that follows runs the sample's Start.
        Obj("Main Camera", "MainCamera", typeof(Camera));
        Obj("Sample", null, typeof(SampleScript));
        Engine.Step();
    }

    [Fact]
    public void SampleLoginButtonLogsInAndAsksTheGraphForMeThenLogoutButtonLogsOut()
    {
        Sample();
        FB.Logout();
        // After the logout, a frame has to pass before the Login button is drawn.
        Engine.Step();
        Assert.Contains(GUI.Drawn, d => d.text == "Login");
        string[] printed = Printed(() => { GUI.Click("Login"); Engine.Step(); });
        // Clicking Login also sends a GET for "me" with the id and name fields, and the native
        // side prints the reply.
        Assert.Contains("[signin] reply OnGraphRequest ResponseTypeSuccess: GET me {\"fields\":\"id, name\",\"\":\"\"}", printed);
        Engine.Step();
        Assert.DoesNotContain(GUI.Drawn, d => d.text == "Login");
        GUI.Click("Logout");
        Engine.Step(2);
        Assert.False(FB.IsLogged());
        Assert.Contains(GUI.Drawn, d => d.text == "Login");
        NoScriptErrors();
    }

    /// <summary>
    /// The image URL the sample's buttons pass to the plugin; several expected lines end in it.
    /// </summary>
    const string Cat = "http://images.example/uploads/white-cat-640x360.jpg";

    [Theory]
    [InlineData("Post via GraphAPI", true, null, "[signin] reply OnGraphRequest ResponseTypeSuccess: POST me/feed {\"message\":\"Hello!\",\"link\":\"https://unity3d.com\",\"\":\"\"}")]
    [InlineData("VideoPost from app resources", true, null, "[signin] _PopUpWindow Warning: Available in only Pro version (mode 0)")]
    [InlineData("VideoPost from Media library", true, null, "[signin] _PopUpWindow Warning: Available in only Pro version (mode 0)")]
    [InlineData("GameRequest", true, null, "OnGameRequest. Successful: Request title: Request message")]
    [InlineData("GameRequest", false, null, "OnGameRequest. Error: not logged in: Request title: Request message")]
    [InlineData("AppInvite", true, null, "OnAppInvite. Successful: https://yourdomain.com/applinks.html " + Cat)]
    [InlineData("AppInvite", false, null, "OnAppInvite. Error: not logged in: https://yourdomain.com/applinks.html " + Cat)]
    [InlineData("Share screenshot", true, null, "[signin] reply OnShare ResponseTypeSuccess: https://unity3d.com, 70 bytes")]
    [InlineData("Share web image", true, null, "[signin] reply OnShare ResponseTypeSuccess: Test title: https://unity3d.com " + Cat + " Description")]
    [InlineData("Messenger. Share web image", true, null, "[signin] reply OnMessenger ResponseTypeSuccess: Title: https://unity3d.com " + Cat + " Description")]
    [InlineData("Messenger. Share web image", true, "0", "Facebook Messenger is not installed\n[signin] _PopUpWindow Error: Facebook Messenger is not installed (mode 1)")]
    [InlineData("Messenger. Share screenshot", true, null, "[signin] reply OnMessenger ResponseTypeSuccess: 70 bytes")]
    [InlineData("Messenger. Share screenshot", true, "no", "Facebook Messenger is not installed\n[signin] _PopUpWindow Error: Facebook Messenger is not installed (mode 1)")]
    public void SampleButtonsReachThePluginAndLogItsReplies(string button, bool logged, string messengerInstalled, string expected)
    {
        Sample();
        // The login state is set after Sample, which inits the plugin, and before the click.
        if (logged) FB.Login(FB.login_Native); else FB.Logout();
        // The variable is set only for the rows that give a value; both "0" and "no" make the
        // sample report that Messenger is not installed.
        if (messengerInstalled != null) setenv("SIGNIN_MESSENGER_INSTALLED", messengerInstalled, 1);
        try
        {
            string[] printed = Printed(() => { GUI.Click(button); Engine.Step(); });
            // An expected text can hold two lines joined by '\n', and each one must appear
            // separately.
            foreach (string line in expected.Split('\n')) Assert.Contains(line, printed);
        }
        finally { unsetenv("SIGNIN_MESSENGER_INSTALLED"); }
        NoScriptErrors();
    }
}
