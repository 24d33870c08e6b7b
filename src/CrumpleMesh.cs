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
		// The undeformed vertices are captured once, so noise is always applied to the original
		// shape and never accumulates.
		if (baseVertices == null)
		{
			baseVertices = mesh.vertices;
		}
		Vector3[] array = new Vector3[baseVertices.Length];
		// Each axis gets a different time offset, so the three noise samples differ.
		var t = Time.time * speed + 0.1365143f;
		var t2 = Time.time * speed + 1.21688f;
		var t3 = 2.5564f + Time.time * speed;
		for (var i = 0; i < array.Length; i++)
		{
			Vector3 vector = baseVertices[i];
			vector.x = vector.x + noise.Noise(t + vector.x, t + vector.y, t + vector.z) * scale;
			vector.y = vector.y + noise.Noise(t2 + vector.x, t2 + vector.y, t2 + vector.z) * scale;
			vector.z = vector.z + noise.Noise(t3 + vector.x, t3 + vector.y, t3 + vector.z) * scale;
			array[i] = vector;
		}
		mesh.vertices = array;
		if (recalculateNormals)
		{
			mesh.RecalculateNormals();
		}
		// Bounds are recomputed so culling follows the deformed shape.
		mesh.RecalculateBounds();
	}
}
