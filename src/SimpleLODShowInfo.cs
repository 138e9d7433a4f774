/*
 * Draws a black label with the switcher's LOD level, centred offsetY world units above this
 * object.
 */
using UnityEngine;

public class SimpleLODShowInfo : MonoBehaviour {

	public LODSwitcher lodSwitcher;
	public float offsetY = 2f;

	void OnGUI () {

		
		if ( lodSwitcher != null ) {

			Vector3 labelPos = Camera.main.WorldToScreenPoint( transform.position + new Vector3(0f,offsetY,0f) );

			// A non-positive depth means the point is behind the camera, so no label is drawn.
			if ( labelPos.z > 0 ) {

				GUIStyle labeStyle = new GUIStyle( GUI.skin.label );
				labeStyle.normal.textColor = Color.black;
				labeStyle.alignment = TextAnchor.LowerCenter;

				GUI.Label (  new Rect( labelPos.x - 50f, Screen.height-labelPos.y-20f, 100f, 20f ), "LOD " + lodSwitcher.GetLODLevel(), labeStyle );

			}

		}
			
	}

}
