/*
 * Builds small quad meshes, runs the outline and curve effects on them through a Text's game
 * object, and checks where the vertices end up. Mesh and Verts move vertices into and out of a
 * VertexHelper, and On makes the object that the effect reads its graphic from.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests
{
	// One quad per start x, 100 wide and 20 high, as a triangle stream.
	static VertexHelper Mesh(params float[] starts)
	{
		VertexHelper vh = new VertexHelper();
		// The zipped offsets give two triangles per quad, (x,0)(x,20)(x+100,20) and
		// (x+100,20)(x+100,0)(x,0), so each start adds six white vertices with uv1 (1, 1).
		vh.AddUIVertexTriangleStream(starts.SelectMany(x => new[] { 0, 0, 100, 100, 100, 0 }
			.Zip(new[] { 0, 20, 20, 20, 0, 0 }, (dx, y) => new UIVertex { position = new Vector3(x + dx, y, 0), color = Color.white, uv1 = new Vector2(1, 1) })).ToList());
		return vh;
	}

	static List<UIVertex> Verts(VertexHelper vh)
	{
		List<UIVertex> verts = new List<UIVertex>();
		vh.GetUIVertexStream(verts);
		return verts;
	}

	static T On<T>(string shader = null) where T : BaseMeshEffect
	{
		GameObject go = new GameObject("Text", typeof(RectTransform));
		Text text = go.AddComponent<Text>();
		if (shader != null) text.material = new Material(Shader.Find(shader));
		// The Text is added before the effect so that the effect's graphic, found with
		// GetComponent, is that Text and carries the chosen material.
		return go.AddComponent<T>();
	}

	[Fact]
	public void BetterOutlineDrawsTwelveShadowsBeforeTheText()
	{
		BetterOutline outline = On<BetterOutline>("Text Effects/Fancy Text");
		outline.effectColor = new Color(1, 0, 0);
		outline.effectDistance = new Vector2(2, 3);
		List<UIVertex> before = Verts(Mesh(0));
		VertexHelper vh = Mesh(0);
		outline.ModifyMesh(vh);
		List<UIVertex> after = Verts(vh);

		// Twelve shadow copies of the six-vertex quad plus the quad itself give 78 vertices: the
		// first 72 are shadows, and the last six are the text, unmoved.
		Assert.Equal(13 * 6, after.Count);
		Assert.Equal(before.Select(v => v.position), after.Skip(72).Select(v => v.position));
		Assert.All(after.Skip(72), v => Assert.Equal(new Vector2(1, 1), v.uv1));
		Assert.All(after.Take(72), v => { Assert.Equal(new Color(1, 0, 0), v.color); Assert.Equal(new Vector2(0, 0), v.uv1); });
		// Each shadow's offset is read from its first vertex. With distance (2, 3), the first, at
		// (-1, -1), is about (-1.414, -2.121); the eight scaled steps come in x-then-y order, then
		// four steps at full distance.
		List<Vector2> steps = Enumerable.Range(0, 12).Select(k => new Vector2(after[k * 6].position.x - before[0].position.x, after[k * 6].position.y - before[0].position.y)).ToList();
		List<Vector2> expected = (from x in new[] { -1, 0, 1 } from y in new[] { -1, 0, 1 } where x != 0 || y != 0 select new Vector2(x * 2 * 0.707f, y * 3 * 0.707f))
			.Concat(new[] { new Vector2(-2, 0), new Vector2(2, 0), new Vector2(0, -3), new Vector2(0, 3) }).ToList();
		Assert.Equal(expected.Select(v => (Round(v.x), Round(v.y))), steps.Select(v => (Round(v.x), Round(v.y))));
	}

	/// <summary>
	/// Rounding to three places lets float offsets match the expected ones.
	/// </summary>
	static float Round(float f) { return (float)System.Math.Round(f, 3); }

	[Fact]
	public void BetterOutlineKeepsTheShadowsUvsWithOtherShaders()
	{
		VertexHelper vh = Mesh(0);
		// Without the fancy text shader, every one of the 78 vertices keeps uv1 (1, 1).
		On<BetterOutline>().ModifyMesh(vh);
		Assert.All(Verts(vh), v => Assert.Equal(new Vector2(1, 1), v.uv1));
	}

	[Fact]
	public void CurveEffectLiftsTheMiddleAndMeasuresTextOrRect()
	{
		CurveEffect curve = On<CurveEffect>();
		curve.strength = 40;
		VertexHelper vh = Mesh(-100, 0);
		curve.ModifyMesh(vh);
		List<UIVertex> verts = Verts(vh);
		// The quads span -100 to 100: the left edge is not lifted and the middle, x = 0, is lifted
		// by 20, so the first quad's y values 0,20,20,20,0,0 become 0,20,40,40,20,0.
		Assert.Equal(new float[] { 0, 20, 40, 40, 20, 0 }, verts.Take(6).Select(v => Round(v.position.y)));

		curve.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 50);
		// Curve mode 1 measures across the 400-wide rect instead, so x = -100 lies halfway from
		// the centre to the edge and is lifted by 15, while the middle is still lifted by 20.
		JsonUtility.FromJsonOverwrite("{\"m_CurveMode\": 1}", curve);
		vh = Mesh(-100, 0);
		curve.ModifyMesh(vh);
		Assert.Equal(new float[] { 15, 35, 40, 40, 20, 15 }, Verts(vh).Take(6).Select(v => Round(v.position.y)));

		vh = new VertexHelper();
		curve.ModifyMesh(vh);
		// An empty mesh passes through empty and throws nothing.
		Assert.Empty(Verts(vh));
	}
}
