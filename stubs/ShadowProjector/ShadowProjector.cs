// Stand-in for Fast Shadow Projector (global namespace): ShadowProjector and GlobalProjectorManager hold
// their settings; nothing is rendered headless.
using UnityEngine;

public class ShadowProjector : MonoBehaviour
{
	[SerializeField] protected float _ShadowSize = 1f;
	[SerializeField] protected float _ShadowOpacity = 1f;
	[SerializeField] protected Color _ShadowColor = Color.black;

	public float ShadowSize
	{
		get { return _ShadowSize; }
		set { _ShadowSize = value; }
	}

	public float ShadowOpacity
	{
		get { return _ShadowOpacity; }
		set { _ShadowOpacity = value; }
	}

	public Color ShadowColor
	{
		get { return _ShadowColor; }
		set { _ShadowColor = value; }
	}
}

public class GlobalProjectorManager : MonoBehaviour
{
	/// <summary>Shadow texture resolution level (the plugin's 0..4 scale).</summary>
	public static int GlobalShadowResolution { get; set; } = 2;
}
