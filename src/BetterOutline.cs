/*
 * Draws an outline behind UI text by adding twelve tinted copies of its mesh. Eight copies use the
 * unit directions scaled by 0.707 and four use the axis offsets at full effectDistance. The
 * untinted text ends up last, so it draws on top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/ToJ Effects/Better Outline")]
[RequireComponent(typeof(Text))]
public class BetterOutline : Shadow
{
	
	protected BetterOutline()
	{}
	
	public override void ModifyMesh(VertexHelper vh)
	{
		if (!IsActive())
			return;
		
		var verts = new List<UIVertex>();
		vh.GetUIVertexStream(verts);
		
		var neededCapacity = verts.Count;
		
		int start = 0;
		int end = 0;
		
		for(int x = -1; x <= 1; x++) 
			for(int y = -1; y <= 1; y++) 
				{
					if(x != 0 || y != 0)
						{
							// Each pass shadows the block added by the previous pass, which holds
							// the untinted text, and appends a fresh copy of it. With N input
							// vertices, the list ends at 13N.
							start = end;
							end = verts.Count;
							
							ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, x * this.effectDistance.x * 0.707f, y * this.effectDistance.y * 0.707f);
						}
				}
		
		start = end;
		end = verts.Count;
		ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -this.effectDistance.x, 0);
		
		start = end;
		end = verts.Count;
		ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, this.effectDistance.x, 0);
		
		start = end;
		end = verts.Count;
		ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0, -this.effectDistance.y);
		
		start = end;
		end = verts.Count;
		ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0, this.effectDistance.y);
		
		if(GetComponent<Text>().material.shader == Shader.Find("Text Effects/Fancy Text"))
			{
				// Only the shadow vertices, the first 12N, get a zero uv1. The text block's own
				// uv1 is left unchanged.
				for (int i = 0; i < verts.Count - neededCapacity; ++i)
					{
						var vert = verts[i];
						vert.uv1 = new Vector2(0, 0);
						verts[i] = vert;
					}
			}		
		
		vh.Clear();
		vh.AddUIVertexTriangleStream(verts);
	}
}
