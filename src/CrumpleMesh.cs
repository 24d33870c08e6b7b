/*
 * Wobbles a mesh's vertices each frame by adding Perlin noise, scaled by scale, to each coordinate
 * of the original vertex positions.
 */
using UnityEngine;
using System;

[Serializable]
public class CrumpleMesh : MonoBehaviour
{
	public float scale = 1f;
	public float speed = 1f;
	public bool recalculateNormals;
	private Vector3[] baseVertices;
	private Perlin noise;
	
	
	public virtual void Start()
	{
		noise = new Perlin();
	}
	
	public virtual void Update()
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		// The starting vertices are captured once and every frame displaces from them, so noise
		// does not pile up across frames.
		if (baseVertices == null)
		{
			baseVertices = mesh.vertices;
		}
		Vector3[] vertices = new Vector3[baseVertices.Length];
		// Each axis adds its own constant to the time, so x, y and z read different parts of the
		// noise field.
		var timeX = Time.time * speed + 0.1365143f;
		var timeY = Time.time * speed + 1.21688f;
		var timeZ = 2.5564f + Time.time * speed;
		for (var i = 0; i < vertices.Length; i++)
		{
			Vector3 vertex = baseVertices[i];
			vertex.x = vertex.x + noise.Noise(timeX + vertex.x, timeX + vertex.y, timeX + vertex.z) * scale;
			vertex.y = vertex.y + noise.Noise(timeY + vertex.x, timeY + vertex.y, timeY + vertex.z) * scale;
			vertex.z = vertex.z + noise.Noise(timeZ + vertex.x, timeZ + vertex.y, timeZ + vertex.z) * scale;
			vertices[i] = vertex;
		}
		mesh.vertices = vertices;
		if (recalculateNormals)
		{
			mesh.RecalculateNormals();
		}
		mesh.RecalculateBounds();
	}
}
