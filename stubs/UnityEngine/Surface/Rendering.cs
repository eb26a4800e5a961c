// Stands in for UnityEngine's rendering types: Camera, Renderer and its kinds, Material, Shader, Mesh, MeshFilter,
// Texture/Texture2D/RenderTexture, Sprite, Light. Headless: nothing is drawn; objects hold their state, and the
// camera maps points with a plain pinhole projection from its transform, field of view and aspect.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		float? _aspect;

		public float aspect
		{
			get => _aspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f);
			set => _aspect = value;
		}

		public void ResetAspect() { _aspect = null; }

		/// <summary>
		/// Screen or target size only, ignoring rect; Unity's pixelWidth and pixelHeight give the
		/// camera's viewport size, so with a viewport rect smaller than the screen the screen-point
		/// conversions here differ from Unity's.
		/// </summary>
		public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
		public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

		/// <summary>The first enabled camera tagged "MainCamera", or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.isActiveAndEnabled) list.Add(c);
				return list.ToArray();
			}
		}

		public static int allCamerasCount => allCameras.Length;

		// ---- projection ----

		float HalfHeightAt(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfH = HalfHeightAt(local.z);
			if (Math.Abs(halfH) < 1E-06f) return new Vector3(0.5f, 0.5f, local.z);
			float halfW = halfH * aspect;
			return new Vector3(0.5f + local.x / halfW * 0.5f, 0.5f + local.y / halfH * 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfH = HalfHeightAt(position.z);
			float halfW = halfH * aspect;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ViewportToScreenPoint(Vector3 position) => new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
		public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

		public Ray ViewportPointToRay(Vector3 position)
		{
			if (orthographic)
			{
				Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
				return new Ray(origin, transform.forward);
			}
			Vector3 through = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
			// The ray starts at the camera's position, whereas Unity's perspective rays start on
			// the near plane.
			return new Ray(transform.position, through - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));

		internal bool Sees(Vector3 worldPoint)
		{
			Vector3 v = WorldToViewportPoint(worldPoint);
			return v.z >= nearClipPlane && v.z <= farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
		}

		public void Render() { }
	}

	public class Renderer : Component
	{
		bool _enabled = true;
		Material[] _shared = new Material[0];
		[NonSerialized] bool _instanced;

		public bool enabled { get => _enabled; set => _enabled = value; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool receiveShadows { get; set; } = true;

		/// <summary>
		/// A zero-size box at the object's position; Unity's bounds enclose what the renderer
		/// draws, in world space.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero);

		/// <summary>Seen by a camera: enabled, active, and its centre inside an enabled camera's view.</summary>
		public bool isVisible
		{
			get
			{
				if (!_enabled || gameObject == null || !gameObject.activeInHierarchy) return false;
				Vector3 center = bounds.center;
				foreach (Camera cam in Camera.allCameras)
					if (cam.Sees(center)) return true;
				return false;
			}
		}

		public Material sharedMaterial
		{
			get => _shared.Length > 0 ? _shared[0] : null;
			set
			{
				if (_shared.Length == 0) _shared = new Material[1];
				else _shared = (Material[])_shared.Clone();
				_shared[0] = value;
				_instanced = false;
			}
		}

		public Material[] sharedMaterials
		{
			get => (Material[])_shared.Clone();
			set { _shared = value != null ? (Material[])value.Clone() : new Material[0]; _instanced = false; }
		}

		/// <summary>Like Unity: the first read makes per-renderer copies of the shared materials.</summary>
		public Material[] materials
		{
			get
			{
				Instance();
				return (Material[])_shared.Clone();
			}
			set { sharedMaterials = value; _instanced = true; }
		}

		public Material material
		{
			get
			{
				Instance();
				return _shared.Length > 0 ? _shared[0] : null;
			}
			set { sharedMaterial = value; _instanced = true; }
		}

		void Instance()
		{
			if (_instanced) return;
			var copies = new Material[_shared.Length];
			for (int i = 0; i < _shared.Length; i++)
				copies[i] = _shared[i] != null ? new Material(_shared[i]) { name = _shared[i].name + " (Instance)" } : null;
			_shared = copies;
			_instanced = true;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform rootBone { get; set; }

		/// <summary>
		/// The mesh bounds are shifted by the position only, so rotation and scale are ignored,
		/// unlike Unity, whose bounds follow the skinned mesh in world space.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 pos = transform != null ? transform.position : Vector3.zero;
				return sharedMesh != null ? new Bounds(pos + sharedMesh.bounds.center, sharedMesh.bounds.size) : new Bounds(pos, Vector3.zero);
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] _positions = new Vector3[0];

		public float widthMultiplier { get; set; } = 1f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public bool useWorldSpace { get; set; } = true;

		public int positionCount
		{
			get => _positions.Length;
			set => Array.Resize(ref _positions, Math.Max(0, value));
		}

		public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
		public Vector3 GetPosition(int index) => _positions[index];

		public void SetPositions(Vector3[] positions)
		{
			_positions = positions != null ? (Vector3[])positions.Clone() : new Vector3[0];
		}
	}

	public class TrailRenderer : Renderer
	{
		public Gradient colorGradient { get; set; } = new Gradient();
		public float time { get; set; } = 5f;
		public float widthMultiplier { get; set; } = 1f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public bool emitting { get; set; } = true;
		public void Clear() { }
	}

	public class Shader : Object
	{
		public Shader() { }

		/// <summary>No shaders are compiled here: every name gives a blank shader carrying that name.</summary>
		public static Shader Find(string name) => new Shader { name = name };

		/// <summary>
		/// The name's string hash, or 0 for null; Unity assigns its own ids, so the numbers differ
		/// from Unity's and two names could share one.
		/// </summary>
		public static int PropertyToID(string name) => name == null ? 0 : name.GetHashCode();
	}

	public class Material : Object
	{
		[Serializable]
		struct Prop<T>
		{
			public string Name;
			public T Value;
		}

		// Plain lists of values, so that copies of the material (Instantiate) get their own properties.
		List<Prop<Color>> _colors = new List<Prop<Color>>();
		List<Prop<float>> _floats = new List<Prop<float>>();
		List<Prop<Texture>> _textures = new List<Prop<Texture>>();

		static void Put<T>(List<Prop<T>> list, string name, T value)
		{
			int i = list.FindIndex(p => p.Name == name);
			if (i >= 0) list[i] = new Prop<T> { Name = name, Value = value };
			else list.Add(new Prop<T> { Name = name, Value = value });
		}

		static bool Find<T>(List<Prop<T>> list, string name, out T value)
		{
			int i = list.FindIndex(p => p.Name == name);
			value = i >= 0 ? list[i].Value : default;
			return i >= 0;
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = -1;

		public Material() { }
		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			if (source == null) return;
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			_colors = new List<Prop<Color>>(source._colors);
			_floats = new List<Prop<float>>(source._floats);
			_textures = new List<Prop<Texture>>(source._textures);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

		public void SetColor(string name, Color value) { Put(_colors, name, value); }
		public Color GetColor(string name) => Find(_colors, name, out Color c) ? c : Color.white;
		public void SetFloat(string name, float value) { Put(_floats, name, value); }
		public float GetFloat(string name) => Find(_floats, name, out float f) ? f : 0f;
		public void SetInt(string name, int value) { Put(_floats, name, (float)value); }
		public int GetInt(string name) => (int)GetFloat(name);
		public void SetTexture(string name, Texture value) { Put(_textures, name, value); }
		public Texture GetTexture(string name) => Find(_textures, name, out Texture t) ? t : null;
		/// <summary>
		/// True only for names set on this material; Unity asks the shader, so a property the
		/// shader defines but nobody set gives false here.
		/// </summary>
		public bool HasProperty(string name) => Find(_colors, name, out _) || Find(_floats, name, out _) || Find(_textures, name, out _);
		/// <summary>
		/// Keywords are not stored in this stub, unlike Unity, where an enabled keyword stays on
		/// the material.
		/// </summary>
		public void EnableKeyword(string keyword) { }
		public void DisableKeyword(string keyword) { }
	}

	public class Mesh : Object
	{
		public Mesh() { }

		public Bounds bounds { get; set; }
		public Vector3[] vertices { get; set; } = new Vector3[0];
		/// <summary>
		/// Setting triangles leaves bounds alone here; Unity recalculates the bounds when a
		/// triangle array is assigned.
		/// </summary>
		public int[] triangles { get; set; } = new int[0];
		public int vertexCount => vertices.Length;

		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}

		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; bounds = new Bounds(); }
	}

	public class MeshFilter : Component
	{
		Mesh _mesh;
		[NonSerialized] bool _instanced;

		public Mesh sharedMesh
		{
			get => _mesh;
			set { _mesh = value; _instanced = false; }
		}

		/// <summary>Like Unity: the first read of mesh copies the shared mesh for this filter.</summary>
		public Mesh mesh
		{
			get
			{
				if (!_instanced && _mesh != null)
				{
					_mesh = new Mesh { name = _mesh.name + " Instance", bounds = _mesh.bounds, vertices = (Vector3[])_mesh.vertices.Clone(), triangles = (int[])_mesh.triangles.Clone() };
					_instanced = true;
				}
				return _mesh;
			}
			set { _mesh = value; _instanced = true; }
		}
	}

	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
	}

	public class Texture2D : Texture
	{
		Color[] _pixels;

		public Texture2D() : this(1, 1) { }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			_pixels = new Color[Math.Max(0, width * height)];
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

		internal byte[] encoded;

		public void SetPixel(int x, int y, Color color) { if (InRange(x, y)) _pixels[y * width + x] = color; }
		/// <summary>
		/// Outside the texture this stub gives Color.clear, whereas Unity clamps or repeats the
		/// coordinates by wrapMode.
		/// </summary>
		public Color GetPixel(int x, int y) => InRange(x, y) ? _pixels[y * width + x] : Color.clear;
		public Color[] GetPixels() => (Color[])_pixels.Clone();
		public void SetPixels(Color[] colors) { if (colors != null && colors.Length == _pixels.Length) _pixels = (Color[])colors.Clone(); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		public void Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			_pixels = new Color[Math.Max(0, width * height)];
		}

		/// <summary>No image decoding here: the bytes are kept and the texture stays as it was.</summary>
		public bool LoadImage(byte[] data)
		{
			encoded = data;
			return data != null && data.Length > 0;
		}

		/// <summary>
		/// Gives back the bytes last passed to LoadImage, or an empty array, not an encoding of the
		/// pixels, which Unity would produce.
		/// </summary>
		public byte[] EncodeToPNG() => encoded ?? new byte[0];

		bool InRange(int x, int y) => x >= 0 && y >= 0 && x < width && y < height;
	}

	public class RenderTexture : Texture
	{
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public bool created { get; private set; }

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		public bool Create() { created = true; return true; }
		public bool IsCreated() => created;
		public void Release() { created = false; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		/// <summary>
		/// Always centred on zero whatever the pivot; in Unity the centre moves with the pivot, so
		/// only a centre pivot agrees.
		/// </summary>
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));

		public Sprite() { }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite
			{
				texture = texture,
				rect = rect,
				pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
				pixelsPerUnit = pixelsPerUnit,
				name = texture != null ? texture.name : "",
			};
		}
	}

	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public LightShadows shadows { get; set; }
		public float shadowStrength { get; set; } = 1f;
	}
}
