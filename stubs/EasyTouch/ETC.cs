// Stand-in for EasyTouch Controls (global namespace): ETCInput, ETCBase, ETCJoystick. Headless there is no
// touch, so every joystick rests at its centre and every axis reads 0.
using UnityEngine;

public abstract class ETCBase : MonoBehaviour
{
	public string axisNameX = "Horizontal";
	public string axisNameY = "Vertical";

	[SerializeField] protected bool _activated = true;
	[SerializeField] protected bool _visible = true;

	/// <summary>An inactive control ignores touches (and so leaves its axes at rest).</summary>
	public bool activated
	{
		get { return _activated; }
		set { _activated = value; }
	}

	public bool visible
	{
		get { return _visible; }
		set { _visible = value; }
	}
}

public class ETCJoystick : ETCBase
{
}

public static class ETCInput
{
	/// <summary>The axis value a control reports: no touch headless, so every joystick is at rest (0).</summary>
	public static float GetAxis(string axisName)
	{
		return 0f;
	}
}
