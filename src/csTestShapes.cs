using UnityEngine;

public class csTestShapes : MonoBehaviour {

	[SerializeField]
	private Vector2[] vertices2D ;

	MeshFilter _filter;	

	[SerializeField]
	private float z = 0.0f ;

	// Use this for initialization
	void Start () {

		//Work out the mesh triangles:
		Triangulator tr = new Triangulator (vertices2D);
		// Indices into vertices2D; for the mesh to be valid the points have to form one simple
		// polygon.
		int[] indices = tr.Triangulate ();

		Vector3[] vertices = new Vector3[vertices2D.Length];
		for (int i=0; i<vertices.Length; i++) {
			// All vertices share one Z, which puts the mesh on a flat plane.
			vertices[i] = new Vector3(vertices2D[i].x, vertices2D[i].y, z);
		}
		
		Mesh msh = new Mesh ();
		msh.name = "MyMESH";
		msh.vertices = vertices;
		msh.triangles = indices;
		// Normals are computed after the triangles are set, because they are derived from them.
		msh.RecalculateNormals ();
		msh.RecalculateBounds ();

		//Set up game object with mesh;
		gameObject.AddComponent (typeof (MeshRenderer));
		_filter = gameObject.AddComponent (typeof (MeshFilter)) as MeshFilter;
		_filter.mesh = msh;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
