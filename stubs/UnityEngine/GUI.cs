// Stand-in for Unity's immediate-mode GUI (GUI, styles, skins, contents, fonts): not Unity's code.
namespace UnityEngine {
	public class Font : Object {}

	public class GUIContent {
		public string text = "";
		public GUIContent () {}
	}

	public class GUIStyleState {
		public Texture2D background;
		internal GUIStyleState Copy () => (GUIStyleState)MemberwiseClone();
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), hover = new GUIStyleState();
		public Font font;
		public int fontSize;
		public GUIStyle () {}
		public GUIStyle (GUIStyle other) { normal = other.normal.Copy(); active = other.active.Copy(); hover = other.hover.Copy(); font = other.font; fontSize = other.fontSize; }
	}

	public class GUISkin : Object {
		public GUIStyle button = new GUIStyle();
	}

	public static class GUI {
		static GUISkin current = new GUISkin { name = "GameSkin" };
		public static GUISkin skin { get => current; set => current = value ?? new GUISkin { name = "GameSkin" }; }
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void Label (Rect position, string text) {}
		public static void Label (Rect position, string text, GUIStyle style) {}
		public static void DrawTexture (Rect position, Texture image) {}
		public static bool Button (Rect position, string text) => Clicked(position);
		public static bool Button (Rect position, string text, GUIStyle style) => Clicked(position);
		/// <summary>
		/// A click from Host.guiClick counts only for the first button whose rect, mapped through
		/// GUI.matrix, contains it. Unity buttons react to real mouse events.
		/// </summary>
		static bool Clicked (Rect r) {
			if (!(Host.guiClick is Vector2 click)) return false;
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.xMin, r.yMin)), b = matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax));
			if (!Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y)).Contains(click)) return false;
			Host.guiClick = null;
			return true;
		}
	}
}
