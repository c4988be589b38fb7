/*
 * At Start, builds the mesh of the first MegaShape on this object or its children and applies
 * shapeMaterial to it.
 */
using UnityEngine;

public class ShapeBuilder : MonoBehaviour 
{
    public Material shapeMaterial;

	// Use this for initialization
	void Start () 
	{
        MegaShape shape = gameObject.GetComponentInChildren<MegaShape>();
        shape.BuildMesh();
        shape.gameObject.renderer.material = shapeMaterial;
	}
}
