/*
 * Computes frames per second from a timer that callers advance each fixed step. The value is
 * recomputed once the timer reaches the interval given to xLabelFPS, and the last result is shown
 * in between.
 */
using UnityEngine;

public abstract class XGUIAbstract
{
	protected static float framesPerSecond;
	protected static int framesPassed;
	protected static float fixedDeltaTime
	{
		get { return _fixedDeltaTime ?? (_fixedDeltaTime = Time.fixedDeltaTime).Value; }
	}
	private static float? _fixedDeltaTime;
	private static float _timePassed = 0;
	public static float timePassed
	{
		get { return _timePassed; }
		// Any nonzero assignment, such as the ++ in ShowFPS, ignores the value and adds one fixed
		// timestep, which is read once and cached. Assigning 0 resets the timer.
		set { _timePassed = value == 0 ? 0 : _timePassed + fixedDeltaTime; }
	}
}

public class XGUI : XGUIAbstract
{
	private static float _interval;

	private XGUI()
	{
	}

	public static void xLabelFPS()
	{
		xLabelFPS(1.0f);
	}

	public static void xLabelFPS(float interval)
	{
		_interval = interval;
		string fps = calculateFPS();
		GUI.Label(new Rect(0, 100, 100, 50), fps);
	}

	protected static string calculateFPS()
	{
		if (timePassed >= _interval)
		{
			// For example, 150 frames over 3 seconds gives 50.
			float frames = (Time.frameCount - framesPassed) / timePassed;
			framesPassed = Time.frameCount;
			framesPerSecond = frames;
			timePassed = 0;
		}
		return framesPerSecond.ToString();
	}
}
