using UnityEngine;

public class TutorialScriptMenu : MonoBehaviour {
}
