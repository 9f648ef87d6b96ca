// Stand-in for Unity UI (UnityEngine.UI) and the canvas: the components keep what the game sets on
// them; nothing is drawn or laid out. The mesh parts (VertexHelper, UIVertex, BaseMeshEffect, Shadow)
// do their real work on the vertices they are given.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction listeners;
		public void AddListener(UnityAction call) { listeners += call; }
		public void Invoke() { if (listeners != null) listeners(); }
	}
}

namespace UnityEngine
{
	public class Canvas : Behaviour { }

	public enum TextAnchor { MiddleLeft, MiddleCenter, MiddleRight }

	public class RectOffset
	{
		public int left, right, top, bottom;
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Color color;
		public Vector2 uv1;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		static readonly Material defaultMaterial = new Material(Shader.Find("UI/Default"));
		public Color color { get; set; } = Color.white;
		public Material material { get; set; } = defaultMaterial;

		// Asks the renderer to rebuild the mesh; no renderer is rebuilt here.
		public void SetVerticesDirty() { }
	}

	public class Image : Graphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite { get; set; }
		public Type type { get; set; }
	}

	public class Text : Graphic
	{
		public string text { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		public bool interactable { get; set; } = true;
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class Mask : Behaviour
	{
		public bool showMaskGraphic { get; set; } = true;
	}

	public class LayoutElement : Behaviour
	{
		public float minHeight { get; set; }
	}

	public class VerticalLayoutGroup : Behaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
		public float spacing { get; set; }
	}

	public class VertexHelper
	{
		readonly List<UIVertex> stream = new List<UIVertex>();
		public void Clear() { stream.Clear(); }
		public void GetUIVertexStream(List<UIVertex> output) { output.Clear(); output.AddRange(stream); }
		public void AddUIVertexTriangleStream(List<UIVertex> verts) { stream.AddRange(verts); }
	}

	public abstract class BaseMeshEffect : MonoBehaviour
	{
		public Graphic graphic { get { return GetComponent<Graphic>(); } }
		public bool IsActive() { return enabled && gameObject.activeInHierarchy; }
		public abstract void ModifyMesh(VertexHelper vh);
	}

	public abstract class Shadow : BaseMeshEffect
	{
		public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
		public Vector2 effectDistance { get; set; } = new Vector2(1, -1);

		// Each vertex in [start, end) is copied to the end of the list, and the vertex itself becomes
		// the shadow: moved by (x, y) and given the colour.
		protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color color, int start, int end, float x, float y)
		{
			for (int i = start; i < end; ++i)
			{
				UIVertex vt = verts[i];
				verts.Add(vt);
				vt.position.x += x;
				vt.position.y += y;
				vt.color = color;
				verts[i] = vt;
			}
		}
	}
}
