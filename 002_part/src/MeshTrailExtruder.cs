/*
 * Draws a flat ribbon that follows a target transform. While createOnUpdate is set, Update takes a
 * sample of the target's position once it has moved farther than segmentLength from the last
 * sample. From the third sample on, a quad is built from the last three points and added to a list
 * of quad meshes, the oldest quad is dropped once the list is full, and all quads are merged into
 * one mesh on segmentFolder. Each quad's start edge is the end edge the previous quad stored in
 * lastEndPointL and lastEndPointR, so neighbours join. Start must run first, because it creates
 * the ring array and the mesh components.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshTrailExtruder : MonoBehaviour {
	public bool createOnUpdate = false;
	public Transform targetTransform;
	[HideInInspector]
	public bool ignoreSegmentLength = false;
	public float segmentLength = 0.25f;
	public int maxSegmentCount = 10;
	public float segmentWidth = .1f;
	public Vector3 posOffset;
	public Material material;
	public GameObject segmentFolder;
	public MeshFilter meshFilter;
	public MeshRenderer meshRenderer;
	
	/// <summary>
	/// Starts at the origin, so the first sample is taken once the target is more than
	/// segmentLength away from the origin.
	/// </summary>
	private Vector3 lastPointPosition = Vector3.zero;
	private List<GameObject>   segmentObjects         = new List<GameObject>();
	/// <summary>
	/// Quad meshes in age order, oldest at index 0. This component creates and destroys them, and
	/// they are merged into the single mesh on segmentFolder.
	/// </summary>
	private List<CombineInstance> combineMeshes   = new List<CombineInstance>();
	
	/// <summary>
	/// Left and right corners of the last quad's end edge. The next quad starts from them, so
	/// neighbouring quads share an edge.
	/// </summary>
	private Vector3 lastEndPointL;
	private Vector3 lastEndPointR;
	private RingArray pointRingArray;
	private Segment[] segmentArray;
	
	/// <summary>
	/// At 0 the next quad computes its own start edge; any other value reuses the stored end edge.
	/// Each built quad increments it.
	/// </summary>
	private int segmentIndex;
	
	public struct Segment {
		public Vector3 startPoint;
		public Vector3 endPoint;
		[HideInInspector]
		public Vector3 nextPoint;
		public bool init;
	}
	
	void Start () {
		if(targetTransform == null)
			targetTransform = transform;
		
		// One more point than segments, since n quads need n+1 points.
		pointRingArray = new RingArray(maxSegmentCount+1);
		segmentArray   = new Segment[maxSegmentCount];
		
		
		if(segmentFolder == null)
			segmentFolder = new GameObject("segmentFolder");
		
		// Quads are built at world positions, so this shifts the whole combined trail by
		// posOffset.
		segmentFolder.transform.position += posOffset;
		
		meshFilter = segmentFolder.AddComponent<MeshFilter>();
		meshFilter.mesh = new Mesh();
		// Marks the mesh for frequent updates, since it is rebuilt every time a quad is added.
		meshFilter.mesh.MarkDynamic();
		meshRenderer = segmentFolder.AddComponent<MeshRenderer>();
		meshRenderer.material = material;
	}
	
	void Update () {
		if(createOnUpdate) {
			// Comparing squared distances avoids a square root. With segmentLength 0.25 the limit
			// is 0.0625, so a move of (0.2, 0, 0.2), which is 0.08 squared, takes a sample.
			float distance = (targetTransform.position - lastPointPosition).sqrMagnitude;
			
			ignoreSegmentLength = false;
			
			if(distance > segmentLength*segmentLength || ignoreSegmentLength) {
				pointRingArray.addElement(targetTransform.position);
				lastPointPosition = targetTransform.position;
				
				if(pointRingArray.elementsAdded >= 3) {
					// The head is added before the tail check, so after trimming the list holds at
					// most maxSegmentCount-1 quads, e.g. 9 when maxSegmentCount is 10.
					createHeadMeshSegment();
					if(combineMeshes.Count >= maxSegmentCount)
						destroyTailMeshSegment();
					combineMeshSegments();
				}
			}
		}
	}
	
	public void setSegmentArray(Segment[] sArray) {
		segmentArray = sArray;
	}
	
	void combineMeshSegments() {
		CombineInstance[] _combineMeshes = new CombineInstance[combineMeshes.Count];
		combineMeshes.CopyTo(_combineMeshes);
		
		meshFilter.mesh.Clear();
		// Merges into one submesh and ignores per-part transforms (useMatrices false), so each
		// quad's world-space corners are used unchanged as local positions of segmentFolder.
		meshFilter.mesh.CombineMeshes(_combineMeshes, true, false);
	}
	
	/// <summary>
	/// Frees every quad mesh and empties the points and the combined mesh, so sampling starts a new
	/// trail with no quads.
	/// </summary>
	public void destroySegments() {
		foreach(CombineInstance cMesh in combineMeshes) {
			if(cMesh.mesh != null) {
				cMesh.mesh.Clear();
				Destroy(cMesh.mesh);
			}
		}
		pointRingArray.clear();
		combineMeshes.Clear();
		
		meshFilter.mesh.Clear();
		
		segmentObjects.Clear();
	}
	
	public void destroyTailSegment() {
		if(segmentObjects.Count > 0) {
			GameObject tailObj = segmentObjects[0];
			tailObj.GetComponent<MeshFilter>().mesh.Clear();
			Destroy(tailObj);
			segmentObjects.RemoveAt(0);
		}
	}
	
	/// <summary>
	/// Frees the oldest quad mesh. The caller rebuilds the combined mesh afterwards.
	/// </summary>
	public void destroyTailMeshSegment() {
		if(combineMeshes.Count > 0) {
			CombineInstance tailCombInst = combineMeshes[0];
			if(tailCombInst.mesh) {
				tailCombInst.mesh.Clear();
				Destroy(tailCombInst.mesh);
				tailCombInst.mesh = null;
				combineMeshes.RemoveAt(0);
			}
		}
	}
	
	/// <summary>
	/// Turns each stored point pair into a Segment in slot order, with nextPoint taken two ahead.
	/// The last segment has no following point, so its nextPoint equals its endPoint; e.g. 4 points
	/// give segments 0 to 2, and segment 2 repeats its end.
	/// </summary>
	public void prepareSegments() {
		if(pointRingArray.elementsAdded >= 2) {
			for(int i=0; i<pointRingArray.elementsAdded -1; i++) {
				Vector3 startPoint = pointRingArray.elements[i];
				Vector3 endPoint   = pointRingArray.elements[i+1];
				Vector3 nextPoint  = endPoint;
				if(pointRingArray.elementsAdded >= 3 && i < pointRingArray.elementsAdded-2)
					nextPoint = pointRingArray.elements[i+2];
				
				Segment segment = new Segment();
				segment.startPoint = startPoint;
				segment.endPoint   = endPoint;
				segment.nextPoint  = nextPoint;
				segment.init       = true;
				segmentArray[i]    = segment;
			}
		}
	}
	
	public void createSegments() {
		// Restarting at 0 lets the first segment compute its own start edge. Entries without init
		// produce nothing.
		segmentIndex = 0;
		
		foreach(Segment segment in segmentArray) {
			createSegment(segment);
		}
	}
	
	/// <summary>
	/// Per-object counterpart of createHeadMeshSegment. Setting segmentIndex to 1 makes the new
	/// quad start at the stored end edge, and the object joins segmentObjects, where
	/// destroyTailSegment removes it from the front.
	/// </summary>
	public void createHeadSegment() {
		segmentIndex = 1;
		
		if(pointRingArray.elementsAdded >= 3) {
			// Reads the last three points added to the ring array as start, end and next point.
			int i = pointRingArray.elementsAdded - 3;
			Vector3 startPoint = pointRingArray.elements[i];
			Vector3 endPoint   = pointRingArray.elements[i+1];
			Vector3 nextPoint  = pointRingArray.elements[i+2];
			
			Segment segment = new Segment();
			segment.startPoint = startPoint;
			segment.endPoint   = endPoint;
			segment.nextPoint  = nextPoint;
			segment.init       = true;
			
			GameObject segmentObj = createSegment(segment);
			segmentObjects.Add(segmentObj);
		}
	}
	
	/// <summary>
	/// Builds the newest quad as a standalone mesh and queues it for merging. As in
	/// createHeadSegment, it starts at the stored end edge.
	/// </summary>
	public void createHeadMeshSegment() {
		segmentIndex = 1;
		
		if(pointRingArray.elementsAdded >= 3) {
			int i = pointRingArray.elementsAdded - 3;
			Vector3 startPoint = pointRingArray.elements[i];
			Vector3 endPoint   = pointRingArray.elements[i+1];
			Vector3 nextPoint  = pointRingArray.elements[i+2];
			
			Segment segment = new Segment();
			segment.startPoint = startPoint;
			segment.endPoint   = endPoint;
			segment.nextPoint  = nextPoint;
			segment.init       = true;
			
			Mesh segmentMesh = createMeshSegment(segment);
			CombineInstance cInst = new CombineInstance();
			cInst.mesh = segmentMesh;
			cInst.subMeshIndex = 0;
			combineMeshes.Add(cInst);
		}
	}
	
	/// <summary>
	/// Builds one quad as a child of segmentFolder and returns null for a segment without init.
	/// </summary>
	public GameObject createSegment(Segment s) {
		if(!s.init) return null;
		GameObject segmentObj = new GameObject();
		MeshFilter meshFilter = segmentObj.AddComponent<MeshFilter>();
		segmentObj.AddComponent<MeshRenderer>();
		segmentObj.renderer.material = material;
		segmentObj.name = "trailSegment";
		segmentObj.transform.position = Vector3.zero;
		segmentObj.transform.parent = segmentFolder.transform;
		
		Mesh mesh = meshFilter.mesh;
		mesh.Clear();
		
		Vector3[] verts = new Vector3[4];
		
		Vector3 firstDirection  = s.endPoint - s.startPoint;
		Vector3 secondDirection = s.nextPoint - s.endPoint;
		Vector3 firstDirNorm    = firstDirection.normalized;
		Vector3 secDirNorm      = secondDirection.normalized;
		
		Vector3 leftSP;
		Vector3 rightSP;
		Vector3 leftEP;
		Vector3 rightEP;
		Vector3 dirPerpFirst;
		Vector3 dirPerpSecond;
		Vector3 dirPerpCombined;
		
		if(segmentIndex == 0) {
			// (-z, 0, x) turns a direction a quarter turn in the XZ plane and ignores height.
			// Direction (1, 0, 0) gives (0, 0, 1), so with width 0.1 the corners lie 0.1 to either
			// side and the ribbon is 2*segmentWidth wide.
			dirPerpFirst  = new Vector3(-firstDirNorm.z, 0f, firstDirNorm.x);
			dirPerpSecond = new Vector3(-secDirNorm.z, 0f, secDirNorm.x);
			leftSP  = s.startPoint - dirPerpFirst*this.segmentWidth;
			rightSP = s.startPoint + dirPerpFirst*this.segmentWidth;
			
			// Summing both perpendiculars mitres the joint: first (1,0,0) and second (0,0,1) give
			// (0,0,1)+(-1,0,0), normalized to about (-0.707, 0, 0.707). When nextPoint equals
			// endPoint the second term is zero, so the edge is square to this segment.
			dirPerpCombined = (dirPerpFirst + dirPerpSecond).normalized;
			leftEP  = s.endPoint - dirPerpCombined*this.segmentWidth;
			rightEP = s.endPoint + dirPerpCombined*this.segmentWidth;
			
			this.lastEndPointL = leftEP;
			this.lastEndPointR = rightEP;
		}
		else {
			leftSP = this.lastEndPointL;
			rightSP = this.lastEndPointR;
			
			dirPerpFirst  = new Vector3(-firstDirNorm.z, 0f, firstDirNorm.x);
			dirPerpSecond = new Vector3(-secDirNorm.z, 0f, secDirNorm.x);
			
			dirPerpCombined = (dirPerpFirst + dirPerpSecond).normalized;
			leftEP  = s.endPoint - dirPerpCombined*this.segmentWidth;
			rightEP = s.endPoint + dirPerpCombined*this.segmentWidth;
			
			this.lastEndPointL = leftEP;
			this.lastEndPointR = rightEP;
		}
		
		// Vertices are stored relative to center and the object is placed at center plus
		// posOffset, so the corners land at their computed points shifted by posOffset.
		Vector3 center = Vector3.zero;
		for(int i=0; i<verts.Length; i++)
			center += verts[i];
		center /= verts.Length;
		
		verts[0] = leftSP  - center;
		verts[1] = rightSP - center;
		verts[2] = rightEP - center;
		verts[3] = leftEP  - center;
		
		segmentObj.transform.position = center + posOffset;
		
		Vector2[] uvs = new Vector2[4];
		// Each quad maps the whole texture once, with v running from the start edge (0) to the end
		// edge (1).
		uvs[0] = new Vector2(0f, 0f);
		uvs[1] = new Vector2(1f, 0f);
		uvs[2] = new Vector2(1f, 1f);
		uvs[3] = new Vector2(0f, 1f);
		
		Vector3[] normals = new Vector3[4];
		normals[0] = new Vector3(0f, 1f, 0f);
		normals[1] = new Vector3(0f, 1f, 0f);
		normals[2] = new Vector3(0f, 1f, 0f);
		normals[3] = new Vector3(0f, 1f, 0f);
		
		int[] triangles = { 0, 1, 2,
							0, 2, 3 };
		
		mesh.vertices  = verts;
		mesh.normals   = normals;
		mesh.uv        = uvs;
		mesh.triangles = triangles;
		
		segmentIndex++;
		
		return segmentObj;
	}
	
	
	/// <summary>
	/// Uses the same corner math as createSegment, but the corners stay in world coordinates and a
	/// new Mesh is returned that is not attached to any object. destroyTailMeshSegment or
	/// destroySegments frees it.
	/// </summary>
	public Mesh createMeshSegment(Segment s) {
		if(!s.init) return null;
		Mesh mesh = new Mesh();
		
		Vector3[] verts = new Vector3[4];
		
		Vector3 firstDirection  = s.endPoint - s.startPoint;
		Vector3 secondDirection = s.nextPoint - s.endPoint;
		Vector3 firstDirNorm    = firstDirection.normalized;
		Vector3 secDirNorm      = secondDirection.normalized;
		
		Vector3 leftSP;
		Vector3 rightSP;
		Vector3 leftEP;
		Vector3 rightEP;
		Vector3 dirPerpFirst;
		Vector3 dirPerpSecond;
		Vector3 dirPerpCombined;
		
		if(segmentIndex == 0) {
			dirPerpFirst  = new Vector3(-firstDirNorm.z, 0f, firstDirNorm.x);
			dirPerpSecond = new Vector3(-secDirNorm.z, 0f, secDirNorm.x);
			leftSP  = s.startPoint - dirPerpFirst*this.segmentWidth;
			rightSP = s.startPoint + dirPerpFirst*this.segmentWidth;
			
			dirPerpCombined = (dirPerpFirst + dirPerpSecond).normalized;
			leftEP  = s.endPoint - dirPerpCombined*this.segmentWidth;
			rightEP = s.endPoint + dirPerpCombined*this.segmentWidth;
			
			this.lastEndPointL = leftEP;
			this.lastEndPointR = rightEP;
		}
		else {
			leftSP = this.lastEndPointL;
			rightSP = this.lastEndPointR;
			
			dirPerpFirst  = new Vector3(-firstDirNorm.z, 0f, firstDirNorm.x);
			dirPerpSecond = new Vector3(-secDirNorm.z, 0f, secDirNorm.x);
			
			dirPerpCombined = (dirPerpFirst + dirPerpSecond).normalized;
			leftEP  = s.endPoint - dirPerpCombined*this.segmentWidth;
			rightEP = s.endPoint + dirPerpCombined*this.segmentWidth;
			
			this.lastEndPointL = leftEP;
			this.lastEndPointR = rightEP;
		}
		
		verts[0] = leftSP;
		verts[1] = rightSP;
		verts[2] = rightEP;
		verts[3] = leftEP;
		
		Vector2[] uvs = new Vector2[4];
		uvs[0] = new Vector2(0f, 0f);
		uvs[1] = new Vector2(1f, 0f);
		uvs[2] = new Vector2(1f, 1f);
		uvs[3] = new Vector2(0f, 1f);
		
		Vector3[] normals = new Vector3[4];
		normals[0] = new Vector3(0f, 1f, 0f);
		normals[1] = new Vector3(0f, 1f, 0f);
		normals[2] = new Vector3(0f, 1f, 0f);
		normals[3] = new Vector3(0f, 1f, 0f);
		
		int[] triangles = { 0, 1, 2,
							0, 2, 3 };
		
		mesh.vertices  = verts;
		mesh.normals   = normals;
		mesh.uv        = uvs;
		mesh.triangles = triangles;
		
		segmentIndex++;
		
		return mesh;
	}
}
