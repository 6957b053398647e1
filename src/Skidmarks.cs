using UnityEngine;

/// <summary>
/// Tyre marks on the ground: a ring of the last maxMarks sections, each joined to the mark before
/// it into a quad of the mesh on this object.
/// </summary>
[System.Serializable]
public class Skidmarks : MonoBehaviour {
	public int maxMarks = 256;
	public float markWidth = 0.35f;
	/// <summary>
	/// Marks are lifted this far along the ground normal so they don't sink into it.
	/// </summary>
	public float groundOffset = 0.02f;

	private markSection[] marks;
	private int numMarks = 0;
	private bool updated = false;

	public void Start () {
		marks = new markSection[maxMarks];
		for (int i = 0; i < maxMarks; i++)
			marks[i] = new markSection();
	}

	/// <summary>
	/// Adds a mark joined to the mark at lastIndex (-1 starts a new strip) and returns the new
	/// mark's index, to be passed back with the next mark of the strip.
	/// </summary>
	public int AddSkidMark (Vector3 pos, Vector3 normal, float intensity, int lastIndex) {
		int index = numMarks % maxMarks;
		markSection curr = marks[index];
		curr.pos = pos + normal * groundOffset;
		curr.normal = normal;
		curr.intensity = Mathf.Clamp01(intensity);
		curr.lastIndex = lastIndex;
		if (lastIndex != -1) {
			markSection last = marks[lastIndex];
			Vector3 side = Vector3.Cross(curr.pos - last.pos, normal).normalized * (markWidth * 0.5f);
			curr.posl = curr.pos + side;
			curr.posr = curr.pos - side;
			// The first mark of a strip takes its edges from the second.
			if (last.lastIndex == -1) {
				last.posl = last.pos + side;
				last.posr = last.pos - side;
			}
		}
		numMarks++;
		updated = true;
		return index;
	}

	/// <summary>
	/// Rebuilds the mesh once a frame after marks were added.
	/// </summary>
	public void LateUpdate () {
		if (!updated)
			return;
		updated = false;
		int segments = 0;
		foreach (markSection mark in marks)
			if (mark.lastIndex != -1)
				segments++;
		Vector3[] vertices = new Vector3[segments * 4];
		Vector3[] normals = new Vector3[segments * 4];
		Color[] colors = new Color[segments * 4];
		Vector2[] uvs = new Vector2[segments * 4];
		int[] triangles = new int[segments * 6];
		int s = 0;
		foreach (markSection curr in marks) {
			if (curr.lastIndex == -1)
				continue;
			markSection last = marks[curr.lastIndex];
			int v = s * 4;
			vertices[v] = last.posl;
			vertices[v + 1] = last.posr;
			vertices[v + 2] = curr.posl;
			vertices[v + 3] = curr.posr;
			normals[v] = last.normal;
			normals[v + 1] = last.normal;
			normals[v + 2] = curr.normal;
			normals[v + 3] = curr.normal;
			colors[v] = colors[v + 1] = new Color(0, 0, 0, last.intensity);
			colors[v + 2] = colors[v + 3] = new Color(0, 0, 0, curr.intensity);
			uvs[v] = new Vector2(0, 0);
			uvs[v + 1] = new Vector2(1, 0);
			uvs[v + 2] = new Vector2(0, 1);
			uvs[v + 3] = new Vector2(1, 1);
			triangles[s * 6] = v;
			triangles[s * 6 + 1] = v + 2;
			triangles[s * 6 + 2] = v + 1;
			triangles[s * 6 + 3] = v + 2;
			triangles[s * 6 + 4] = v + 3;
			triangles[s * 6 + 5] = v + 1;
			s++;
		}
		Mesh mesh = ((MeshFilter) GetComponent(typeof(MeshFilter))).mesh;
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.colors = colors;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		mesh.RecalculateBounds();
	}
}
