/*
 * Bends a Text mesh along an AnimationCurve. Each vertex's x is normalized across a horizontal
 * span, and the curve value at that point, times strength, is added to its y. Setting curve or
 * strength through the properties marks the vertices dirty, so the mesh is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Add this to <see cref="Text"/> Component to allow Curve it.
/// </summary>
[AddComponentMenu("UI/ToJ Effects/Curve Effect", 6)]
[RequireComponent(typeof(Text))]
public class CurveEffect : BaseMeshEffect
{
	public enum CurveMode
	{
		/// <summary>
		/// Vertical offset from text area.
		/// </summary>
		TextArea,
		/// <summary>
		/// Vertical offset from <see cref="RectTransform"/>.
		/// </summary>
		FullRect
	}

	[SerializeField]
	private CurveMode m_CurveMode;
	
	/// <summary>
	/// The default is an arch: both ends are at 0, with tangents 2 and -2. It peaks at 0.5 in the
	/// middle, so a strength of 1 lifts the centre vertices half a unit.
	/// </summary>
	[SerializeField]
	private AnimationCurve m_Curve = new AnimationCurve(new Keyframe(0, 0, 0, 2), new Keyframe(1, 0, -2, 0));
	/// <summary>
	/// Curve to evaluate.
	/// </summary>
	public AnimationCurve curve
	{
		get { return m_Curve; }
		set {
			// An equal value returns early, so no needless mesh rebuild is queued.
			if (m_Curve == value)
				return;
			m_Curve = value;
			if (graphic != null)
				graphic.SetVerticesDirty ();
		}
	}

	[SerializeField]
	private float m_Strength = 1;
	/// <summary>
	/// Multiplier of curve values.
	/// </summary>
	public float strength
	{
		get { return m_Strength; }
		set {
			if (m_Strength == value)
				return;
			m_Strength = value;
			if (graphic != null)
				graphic.SetVerticesDirty ();
		}
	}

	// Protected Functions
	
	protected CurveEffect()
	{}
	
	public override void ModifyMesh(VertexHelper vh)
	{
		if (!IsActive())
			return;
		
		List<UIVertex> verts = new List<UIVertex>();
		vh.GetUIVertexStream(verts);

		if (verts.Count == 0)
			return;

		// min holds the top-left and max the bottom-right, so only x is a true minimum or maximum.
		// FullRect uses the RectTransform edges and TextArea uses the vertex extents.
		Vector2 min = Vector2.zero, max = Vector2.zero;
		if (m_CurveMode == CurveMode.FullRect) {
			Rect rt = GetComponent<RectTransform>().rect;
			min = new Vector2(rt.xMin, rt.yMax);
			max = new Vector2(rt.xMax, rt.yMin);
		} else {
			min = verts[0].position;
			max = verts[verts.Count - 1].position;
			for (int i = 0; i < verts.Count; ++i)
			{
				if (verts[i].position.x < min.x)
					min.x = verts[i].position.x;
				if (verts[i].position.y > min.y)
					min.y = verts[i].position.y;
				if (verts[i].position.x > max.x)
					max.x = verts[i].position.x;
				if (verts[i].position.y < max.y)
					max.y = verts[i].position.y;
			}
		}
		
		
		var width = max.x - min.x;
		
		for (int i = 0; i < verts.Count; ++i)
		{
			var vert = verts[i];

			// For example, with min.x -100 and width 200, a vertex at x 0 gets t = 0.5 and rises
			// by curve(0.5) times strength.
			vert.position.y += curve.Evaluate((vert.position.x - min.x) / width) * strength;
			verts[i] = vert;
		}
		vh.Clear();
		vh.AddUIVertexTriangleStream(verts);
	}
}
