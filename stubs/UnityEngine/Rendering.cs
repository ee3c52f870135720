/*
 * Stand-in for Unity's renderers, meshes and materials: Renderer, MeshRenderer, SpriteRenderer,
 * LineRenderer, MeshFilter, Mesh, CombineInstance, Material, Shader, Font, TextAnchor, GL and
 * Gizmos. They keep what the game sets on them; nothing is drawn. Only the members the game calls.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool castShadows;
		public bool receiveShadows;

		Material[] shared = new Material[0];

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set
			{
				if (shared.Length == 0)
					shared = new Material[1];
				shared[0] = value;
			}
		}

		// As in Unity, material gives this renderer its own copy; a renderer without one gets a blank material.
		public Material material
		{
			get
			{
				if (shared.Length == 0 || shared[0] == null)
					sharedMaterial = new Material();
				else if (!shared[0].instanced)
					shared[0] = new Material(shared[0]) { instanced = true };
				return shared[0];
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < shared.Length; i++)
					if (shared[i] != null && !shared[i].instanced)
						shared[i] = new Material(shared[i]) { instanced = true };
				return sharedMaterials;
			}
			set { sharedMaterials = value; }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get { return transform.localToWorldMatrix; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		List<Vector3> positions = new List<Vector3>();

		public void SetVertexCount(int count)
		{
			while (positions.Count < count)
				positions.Add(Vector3.zero);
			if (positions.Count > count)
				positions.RemoveRange(count, positions.Count - count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}

		public void SetWidth(float start, float end)
		{
		}

		public void SetColors(Color start, Color end)
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null)
					sharedMesh = new Mesh();
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0)
					return new Bounds(Vector3.zero, Vector3.zero);
				Vector3 min = vertices[0];
				Vector3 max = vertices[0];
				foreach (Vector3 v in vertices)
				{
					min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
					max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}

		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> v = new List<Vector3>();
			List<Vector2> u = new List<Vector2>();
			List<int> t = new List<int>();
			foreach (CombineInstance c in combine)
			{
				if (c.mesh == null)
					continue;
				int start = v.Count;
				Matrix4x4 m = c.transform;
				foreach (Vector3 p in c.mesh.vertices)
					v.Add(new Vector3(m.m00 * p.x + m.m01 * p.y + m.m02 * p.z + m.m03,
						m.m10 * p.x + m.m11 * p.y + m.m12 * p.z + m.m13,
						m.m20 * p.x + m.m21 * p.y + m.m22 * p.z + m.m23));
				u.AddRange(c.mesh.uv);
				foreach (int i in c.mesh.triangles)
					t.Add(start + i);
			}
			vertices = v.ToArray();
			uv = u.ToArray();
			triangles = t.ToArray();
		}

		public void RecalculateNormals()
		{
		}

		public void RecalculateBounds()
		{
		}

		public void Optimize()
		{
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class Material : Object
	{
		internal bool instanced;
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			properties = new Dictionary<string, object>(source.properties);
		}

		public void SetFloat(string propertyName, float value)
		{
			properties[propertyName] = value;
		}

		public void SetColor(string propertyName, Color value)
		{
			properties[propertyName] = value;
		}
	}

	public class Shader : Object
	{
	}

	public class Font : Object
	{
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public static class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
		{
		}
	}

	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}
}
