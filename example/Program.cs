// The host's part: starts the game as a phone would and plays it from standard input. A number taps
// that button of the top screen, "back" presses the back key, "wait N" runs N seconds, "quit" ends.
// "-- effects" shows the two text effects on a quad instead.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	static void Main(string[] args)
	{
		if (args.Contains("effects"))
		{
			Effects();
			return;
		}
		new GameObject("GameManager").AddComponent<GameManager>();
		Player.Frame();
		Console.Write(Player.Describe());
		Player.Run(1.5f);
		Console.Write(Player.Describe());
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string[] words = line.Trim().Split(' ');
			int n;
			float seconds;
			if (words[0] == "back") Player.PressKey(KeyCode.Escape);
			else if (words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], out seconds)) Player.Run(seconds);
			else if (int.TryParse(words[0], out n) && n >= 1 && n <= Player.Buttons().Count) Player.Tap(n);
			else { Console.WriteLine("? a button number, back, wait N or quit"); continue; }
			Player.Run(0.5f);
			Console.Write(Player.Describe());
		}
	}

	// Quads 100 wide and 20 high, starting at the given x, as a triangle stream.
	static VertexHelper Quads(params float[] starts)
	{
		List<UIVertex> verts = new List<UIVertex>();
		foreach (float x in starts)
			foreach (Vector2 corner in new[] { new Vector2(0, 0), new Vector2(0, 20), new Vector2(100, 20), new Vector2(100, 20), new Vector2(100, 0), new Vector2(0, 0) })
				verts.Add(new UIVertex { position = new Vector3(x + corner.x, corner.y, 0), color = Color.white, uv1 = new Vector2(1, 1) });
		VertexHelper vh = new VertexHelper();
		vh.AddUIVertexTriangleStream(verts);
		return vh;
	}

	static void Print(string title, VertexHelper vh)
	{
		List<UIVertex> verts = new List<UIVertex>();
		vh.GetUIVertexStream(verts);
		Console.WriteLine(title + ": " + verts.Count + " vertices");
		foreach (UIVertex v in verts) Console.WriteLine("  " + v.position + " " + v.color + " uv1 " + v.uv1);
	}

	static void Effects()
	{
		GameObject outlined = new GameObject("Outlined", typeof(RectTransform));
		outlined.AddComponent<Text>().material = new Material(Shader.Find("Text Effects/Fancy Text"));
		BetterOutline outline = outlined.AddComponent<BetterOutline>();
		outline.effectDistance = new Vector2(2, 2);
		VertexHelper vh = Quads(0);
		Print("BetterOutline before", vh);
		outline.ModifyMesh(vh);
		Print("BetterOutline after", vh);

		GameObject curved = new GameObject("Curved", typeof(RectTransform));
		curved.AddComponent<Text>();
		curved.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 50);
		CurveEffect curve = curved.AddComponent<CurveEffect>();
		curve.strength = 40;
		vh = Quads(-100, 0);
		Print("CurveEffect before", vh);
		curve.ModifyMesh(vh);
		Print("CurveEffect after (TextArea)", vh);
		JsonUtility.FromJsonOverwrite("{\"m_CurveMode\": 1}", curve);
		vh = Quads(-100, 0);
		curve.ModifyMesh(vh);
		Print("CurveEffect after (FullRect, rect 400 wide)", vh);
	}
}
