// Stand-in of the VoxelBusters native plugins (device dialogs and sharing): a device service, so the dialogs print to
// standard output and read the player's answer from standard input, and a share reports itself and closes.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eShareResult { CLOSED }

    public class ShareComposer
    {
        public string Text;
        /// <summary>The capture of the screen: blank, as nothing is rendered here.</summary>
        public byte[] ImageData { get; private set; }
        public void AttachScreenShot() => ImageData = new Texture2D(Screen.width, Screen.height).EncodeToPNG();
    }
    public class FBShareComposer : ShareComposer { }
    public class TwitterShareComposer : ShareComposer { }

    public class UI
    {
        public delegate void SingleFieldPromptCompletion(string buttonPressed, string inputText);
        public delegate void AlertDialogCompletion(string buttonPressed);

        public void ShowAlertDialogWithSingleButton(string title, string message, string button, AlertDialogCompletion onCompletion)
        {
            Console.WriteLine("[dialog] " + title + ": " + message + " [" + button + "]");
            onCompletion?.Invoke(button);
        }

        /// <summary>The answer is one line of standard input; with none left, the dialog stays open.</summary>
        public void ShowSingleFieldPromptDialogWithPlainText(string title, string message, string placeholder, string[] buttons, SingleFieldPromptCompletion onCompletion)
        {
            Console.WriteLine("[dialog] " + title + ": " + message);
            string answer = Console.In.ReadLine();
            if (answer != null) onCompletion?.Invoke(buttons[0], answer);
        }
    }

    public class Sharing
    {
        public delegate void SharingCompletion(eShareResult result);
        /// <summary>Whether an account of each network is set up on the device: a setting, default yes.</summary>
        public static bool FacebookAccount = true, TwitterAccount = true;
        public bool IsFBShareServiceAvailable() => FacebookAccount;
        public bool IsTwitterShareServiceAvailable() => TwitterAccount;
        public void ShowView(ShareComposer composer, SharingCompletion onCompletion)
        {
            Console.WriteLine("[share] " + composer.GetType().Name + ": " + composer.Text + (composer.ImageData != null ? " with a screenshot" : ""));
            onCompletion?.Invoke(eShareResult.CLOSED);
        }
    }

    public static class NPBinding
    {
        public static readonly UI UI = new UI();
        public static readonly Sharing Sharing = new Sharing();
    }
}
