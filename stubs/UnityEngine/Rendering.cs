// Stands in for Unity's rendering, GUI and audio: nothing is drawn or played, the objects only hold their values.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public enum OpaqueSortMode { Default = 0, FrontToBack = 1, NoDistanceSort = 2 }
}

namespace UnityEngine
{
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Camera : Behaviour
	{
		public float farClipPlane = 1000f;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public float[] layerCullDistances = new float[32];
		public Rendering.OpaqueSortMode opaqueSortMode;
		public bool useOcclusionCulling = true;
		public RenderTexture targetTexture;

		/// <summary>
		/// Draws nothing, while in Unity this renders the camera once into its target.
		/// </summary>
		public void Render() {}
	}

	public class Texture : Object {}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) {}
	}

	public class RenderTexture : Texture
	{
		public int antiAliasing = 1;

		public RenderTexture(int width, int height, int depth) {}
	}

	public class Font : Object {}

	public class Light : Behaviour
	{
		public LightShadows shadows;
		public float shadowBias = 0.05f;
		public float shadowNormalBias = 0.4f;
		public float intensity = 1f;
	}

	public class Material : Object
	{
		internal Renderer owner;
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		Material materialValue;
		public bool receiveShadows = true;

		/// <summary>This renderer's own material, made on first use as Unity does (a copy never shares the original's).</summary>
		public Material material {
			get {
				if (materialValue is null || !ReferenceEquals(materialValue.owner, this)) {
					materialValue = new Material { owner = this, color = materialValue is null ? Color.white : materialValue.color };
				}
				return materialValue;
			}
		}
	}

	public class MeshRenderer : Renderer {}

	public class Terrain : Behaviour {}

	public static class QualitySettings
	{
		public static float shadowDistance = 40f;
		public static float lodBias = 1f;

		/// <summary>
		/// The index is ignored and no setting changes, while Unity switches to that quality level.
		/// </summary>
		public static void SetQualityLevel(int index) {}
	}

	public static class RenderSettings
	{
		public static float ambientIntensity = 1f;
		public static bool fog;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at a 1080 by 1920 portrait screen, while Unity reports the real resolution.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUI
	{
		/// <summary>The texts GUI.Label drew during the last frame's OnGUI (not Unity API).</summary>
		public static readonly List<string> labels = new List<string>();

		public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
	}

	public class AudioSource : Behaviour
	{
		public bool mute;

		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop, while in Unity it turns false once the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}
}
