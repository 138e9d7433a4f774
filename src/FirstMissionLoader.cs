using UnityEngine;

public class FirstMissionLoader : MonoBehaviour {
}
