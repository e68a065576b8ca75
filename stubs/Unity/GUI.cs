// Stand-in for Unity's immediate-mode GUI and textures: nothing is rendered; GUI keeps what was drawn
// in the frame's draw pass so the example can show it, and a button answers a click inside its rect.
using System.Collections.Generic;

namespace UnityEngine {
	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		Color[] pixels;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		/// <summary>A pixel outside the texture wraps round or clamps to the edge, by wrapMode.</summary>
		public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }
		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		int Index(int x, int y) { return Wrap(y, height) * width + Wrap(x, width); }
		int Wrap(int i, int size) { return wrapMode == TextureWrapMode.Clamp ? System.Math.Clamp(i, 0, size - 1) : (i % size + size) % size; }
		public void Apply() { }
	}

	public class Event {
		public static Event current;
		public EventType type;
		public Vector2 mousePosition;
		public void Use() { type = EventType.Used; }
	}

	public class GUIStyleState {
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle {
		public static GUIStyle none = new GUIStyle();
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), hover = new GUIStyleState();
		public int fontSize;
	}

	public class GUISkin : Object {
		public GUIStyle label = new GUIStyle(), button = new GUIStyle(), textArea = new GUIStyle();
	}

	public static class GUI {
		/// <summary>What one draw call put on screen: a texture's name or a label's text.</summary>
		public struct Drawn {
			public string what;
			public Rect rect;
			public Color color;
			public int fontSize;
		}
		public static List<Drawn> drawn;
		public static int depth;
		static GUISkin currentSkin;
		static GUISkin defaultSkin = new GUISkin();

		/// <summary>A null skin falls back to the default one.</summary>
		public static GUISkin skin {
			get { return currentSkin ?? defaultSkin; }
			set { currentSkin = value; }
		}

		static void Draw(string what, Rect rect, GUIStyle style = null) {
			if(Event.current.type != EventType.Repaint) return;
			drawn.Add(new Drawn { what = what, rect = rect, color = style == null ? Color.white : style.normal.textColor, fontSize = style == null ? 0 : style.fontSize });
		}
		static string Name(Texture t) { return !t ? "null" : t.name != string.Empty ? t.name : "Texture2D " + t.width + "x" + t.height; }

		public static void DrawTexture(Rect position, Texture image) { Draw(Name(image), position); }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend = true) { Draw(Name(image), position); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw(text, position, style); }
		public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) {
			Event e = Event.current;
			if(e.type != EventType.MouseDown || !position.Contains(e.mousePosition)) return false;
			e.Use();
			return true;
		}
	}
}
