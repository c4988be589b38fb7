/*
 * Draws debug spheres as short-lived primitives. drawSphere creates one and queues it, and
 * OnPostRender on this script's camera destroys the whole queue. Each sphere therefore shows for
 * one render. Start must run before any draw call, because every sphere copies the host object's
 * layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gizmo3D : MonoBehaviour
{
	private static GameObject hostObject;
	
	// game objects created each frame
	// drawn in one frame and destroyed in the next
	static List<GameObject> gizmoObjects = new List<GameObject>();

    void Start()
    {
        hostObject = this.gameObject;
    }

    void OnPostRender()
    {
        foreach (GameObject go in gizmoObjects)
            Destroy(go);

        gizmoObjects.Clear();
    }

    /// <summary>
    /// A 2D position maps x to x and y to z, on the plane y = 0.
    /// </summary>
    public static void drawSphere(float radius, Vector2 position, Color color)
    {
		drawSphere(radius, new Vector3(position.x,0,position.y),color);
    }
    public static void drawSphere(float radius, Vector3 position, Color color)
    {
        GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        // The built-in sphere is 1 unit across, so a scale of radius makes the diameter equal to
        // that argument.
        sphere.transform.localScale = new Vector3(radius, radius, radius);
        sphere.transform.position = position;
        sphere.layer = hostObject.layer;
        sphere.renderer.material.color = color;
        // With its collider disabled, the marker takes no part in physics or raycasts.
        sphere.collider.enabled = false;
        gizmoObjects.Add(sphere);
    }
}
