// Stand-in for EasyTouch Controls (global namespace): ETCInput, ETCBase, ETCJoystick. Headless a stick rests at its
// centre (its axes read 0) unless a host holds it somewhere (axisValue).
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
	/// <summary>Set by a host: where the finger holds the stick, each axis -1..1 (zero: at rest).</summary>
	[System.NonSerialized] public Vector2 axisValue;
}

public static class ETCInput
{
	/// <summary>The axis value of the active, activated stick that has the axis; 0 where none has it.</summary>
	public static float GetAxis(string axisName)
	{
		foreach (var stick in Object.FindObjectsOfType<ETCJoystick>())
		{
			if (!stick.isActiveAndEnabled || !stick.activated) continue;
			if (stick.axisNameX == axisName) return stick.axisValue.x;
			if (stick.axisNameY == axisName) return stick.axisValue.y;
		}
		return 0f;
	}
}
