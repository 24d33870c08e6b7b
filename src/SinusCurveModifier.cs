/*
 * Makes a mesh ripple by lifting each vertex's y by sin(time times speed plus x plus y plus z)
 * times scale, recomputed each frame from the first-frame vertices so offsets never accumulate.
 */
using UnityEngine;
using System;

[Serializable]
public class SinusCurveModifier : MonoBehaviour
{
	public float scale = 10f;
	public float speed = 1f;
	private Vector3[] baseHeight;
	
	public virtual void Update()
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		if (baseHeight == null)
		{
			baseHeight = mesh.vertices;
		}
		Vector3[] vertices = new Vector3[baseHeight.Length];
		for (var i = 0; i < vertices.Length; i++)
		{
			Vector3 vertex = baseHeight[i];
			vertex.y = vertex.y + Mathf.Sin(Time.time * speed + baseHeight[i].x + baseHeight[i].y + baseHeight[i].z) * scale;
			vertices[i] = vertex;
		}
		mesh.vertices = vertices;
	}
}
