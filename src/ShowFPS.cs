/*
 * Shows FPS over 3-second intervals and advances the shared timer each physics step.
 */
#pragma warning disable 219

using UnityEngine;

public class ShowFPS : MonoBehaviour
{
	public void OnGUI()
	{
		XGUI.xLabelFPS(3);
	}

	public void FixedUpdate()
	{
		XGUIAbstract.timePassed++;
	}
}
