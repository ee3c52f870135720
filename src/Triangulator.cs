/*
 * Splits a simple polygon outline into triangles by ear clipping and returns index triples into
 * the original point array. The signed area picks the walk order, so V always lists vertices
 * counter-clockwise. Each loop step tests three neighbouring entries of V. If they form an ear
 * with no other vertex inside, the triangle is recorded and the middle vertex is dropped from V.
 */
using UnityEngine;
using System.Collections.Generic;

public class Triangulator 
{
	private List<Vector2> m_points = new List<Vector2>();
	
	public Triangulator(Vector2[] points) 
	{
		m_points = new List<Vector2>(points);
	}
	
	public int[] Triangulate() 
	{
		List<int> indices = new List<int>();
		
		int n = m_points.Count;
		// With fewer than three points there is nothing to split, so an empty array is returned.
		if (n < 3)
		{
			return indices.ToArray();
		}
		
		int[] V = new int[n];
		if (Area() > 0) 
		{
			for (int v = 0; v < n; v++)   
			{
				V[v] = v;
			}
		}
		else 
		{
			for (int v = 0; v < n; v++)
			{
				V[v] = (n - 1) - v;
			}
		}
		
		int nv = n;
		// If 2*nv candidates fail in a row, no ear can be found and the triangles found so far are
		// returned.
		int count = 2 * nv;
		int m = 0;
		
		for (int v = nv - 1; nv > 2; ) 
		{
			if ((count--) <= 0)
			{
				return indices.ToArray();
			}
			
			// u, v, w are consecutive positions that wrap around. With nv=4 and v=3 they become 3,
			// 0, 1.
			int u = v;
			if (nv <= u)
			{
				u = 0;
			}
			v = u + 1;
			if (nv <= v)
			{
				v = 0;
			}
			int w = v + 1;
			if (nv <= w)
			{
				w = 0;
			}
			
			if (Snip(u, v, w, nv, V))
			{
				int a, b, c, s, t;
				a = V[u];
				b = V[v];
				c = V[w];
				indices.Add(a);
				indices.Add(b);
				indices.Add(c);
				m++;
				s = v;
				// Shifts later entries down over position v, which removes the clipped vertex.
				for (t = v + 1; t < nv; t++) V[s++] = V[t];
				nv--;
				count = 2 * nv;
			}
		}
		
		// Reversing the whole list turns each counter-clockwise a,b,c into c,b,a and flips the
		// order of the triangles.
		indices.Reverse();
		return indices.ToArray();
	}
	
	private float Area() 
	{
		int n = m_points.Count;
		float A = 0.0f;
		// Shoelace sum, with p trailing q. For (0,0),(1,0),(1,1),(0,1) the sum is 2, so the area
		// is 1.
		for (int p = n - 1, q = 0; q < n; p = q++) 
		{
			Vector2 pval = m_points[p];
			Vector2 qval = m_points[q];
			A += pval.x * qval.y - qval.x * pval.y;
		}
		return (A * 0.5f);
	}
	
	private bool Snip(int u, int v, int w, int n, int[] V) 
	{
		int p;
		Vector2 A = m_points[V[u]];
		Vector2 B = m_points[V[v]];
		Vector2 C = m_points[V[w]];
		
		//Why is this here? Because we can't fit a triangle into the space. So the snip is invalid.
		if (float.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
		{
			// The cross product of AB and AC is at or below float.Epsilon for reflex and collinear
			// corners too.
			return false;
		}
		
		for (p = 0; p < n; p++) 
		{
			if ((p == u) || (p == v) || (p == w))
			{
				continue;
			}
			
			Vector2 P = m_points[V[p]];
			if (InsideTriangle(A, B, C, P))
			{
				return false;
			}
		}
		return true;
	}
	
	private bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P) 
	{
		float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
		float cCROSSap, bCROSScp, aCROSSbp;
		
		ax = C.x - B.x; 
		ay = C.y - B.y;
		bx = A.x - C.x; 
		by = A.y - C.y;
		cx = B.x - A.x; 
		cy = B.y - A.y;
		apx = P.x - A.x; 
		apy = P.y - A.y;
		bpx = P.x - B.x; 
		bpy = P.y - B.y;
		cpx = P.x - C.x; 
		cpy = P.y - C.y;
		
		aCROSSbp = ax * bpy - ay * bpx;
		cCROSSap = cx * apy - cy * apx;
		bCROSScp = bx * cpy - by * cpx;
		
		// All three edge tests include zero, so a point lying on an edge also blocks the snip.
		// This assumes A,B,C is counter-clockwise.
		return ((aCROSSbp >= 0) && (bCROSScp >= 0) && (cCROSSap >= 0));
	}
}
