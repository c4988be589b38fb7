/*
 * Outlines each listed object as a grey rectangle on the XZ plane, sized from its renderer bounds
 * and centred on its transform position, then hides the object's MeshRenderer so only the outline
 * shows. The four edges of every object go through getWorldToScreen for cam and are handed as one
 * array to cLineRenderer. The data is built once at Start, from the bounds as they were then.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineGridFromBounds : MonoBehaviour {

	public cGlLine cLineRenderer;
	public Camera cam;
	public GameObject[] gOs;
	
	public int innerLinesOnX;
	public int innerLinesOnZ;
	
	// Use this for initialization
	void Start () {
		
		buildLineData();
		
	}
	
	public void buildLineData(){
		
		int count = 0;
		
		List<cGlLine.lineData> lineData = new List<cGlLine.lineData>();
		
		// Example: bounds size x 4, z 2 at position (10, 0, 5) give a top edge (8,0,6) to
		// (12,0,6), a bottom edge (8,0,4) to (12,0,4), a left edge (8,0,4) to (8,0,6) and a right
		// edge (12,0,4) to (12,0,6).
		foreach(GameObject elem in gOs){
			
			float x = elem.renderer.bounds.size.x;
			float z = elem.renderer.bounds.size.z;
			
			cGlLine.lineData line = new cGlLine.lineData();
			line.color = new Color(0.5f,0.5f,0.5f);
			
			// Edges are placed around transform.position rather than bounds.center, so an object
			// whose pivot is off its centre gets a shifted outline; y is always flattened to 0.
			Vector3 fromBound = Vector3.zero;
			fromBound.x = (elem.renderer.bounds.size.x / 2) * -1 + elem.transform.position.x;
			fromBound.y = 0;
			fromBound.z = elem.renderer.bounds.size.z / 2 + elem.transform.position.z;
			
			line.from = hlpManager.vector.getWorldToScreen(fromBound, cam);
			
			Vector3 toBound = Vector3.zero;
			toBound.x = (elem.renderer.bounds.size.x) / 2 + elem.transform.position.x;
			toBound.y = 0;
			toBound.z = elem.renderer.bounds.size.z / 2 + elem.transform.position.z;
			
			line.to = hlpManager.vector.getWorldToScreen(toBound, cam);
			
			lineData.Add(line);
			
			line = new cGlLine.lineData();
			line.color = new Color(0.5f,0.5f,0.5f);
			
			fromBound = Vector3.zero;
			fromBound.x = (elem.renderer.bounds.size.x / 2) * -1 + elem.transform.position.x;
			fromBound.y = 0;
			fromBound.z = (elem.renderer.bounds.size.z / 2) * -1 + elem.transform.position.z;
			
			line.from = hlpManager.vector.getWorldToScreen(fromBound, cam);
			
			toBound = Vector3.zero;
			toBound.x = (elem.renderer.bounds.size.x) / 2 + elem.transform.position.x;
			toBound.y = 0;
			toBound.z = (elem.renderer.bounds.size.z / 2) * -1 + elem.transform.position.z;
			
			line.to = hlpManager.vector.getWorldToScreen(toBound, cam);
			
			lineData.Add(line);
			
			line = new cGlLine.lineData();
			line.color = new Color(0.5f,0.5f,0.5f);
			
			fromBound = Vector3.zero;
			fromBound.x = ((elem.renderer.bounds.size.x / 2)) * -1 + elem.transform.position.x;
			fromBound.y = 0;
			fromBound.z = (elem.renderer.bounds.size.z / 2) * -1 + elem.transform.position.z;
			
			line.from = hlpManager.vector.getWorldToScreen(fromBound, cam);
			
			toBound = Vector3.zero;
			toBound.x = (elem.renderer.bounds.size.x / 2) * -1 + elem.transform.position.x;
			toBound.y = 0;
			toBound.z = elem.renderer.bounds.size.z / 2 + elem.transform.position.z;
			
			line.to = hlpManager.vector.getWorldToScreen(toBound, cam);
			
			lineData.Add(line);
			
			line = new cGlLine.lineData();
			line.color = new Color(0.5f,0.5f,0.5f);
			
			fromBound = Vector3.zero;
			fromBound.x = ((elem.renderer.bounds.size.x / 2)) + elem.transform.position.x;
			fromBound.y = 0;
			fromBound.z = (elem.renderer.bounds.size.z / 2) * -1 + elem.transform.position.z;
			
			line.from = hlpManager.vector.getWorldToScreen(fromBound, cam);
			
			toBound = Vector3.zero;
			toBound.x = (elem.renderer.bounds.size.x / 2) + elem.transform.position.x;
			toBound.y = 0;
			toBound.z = elem.renderer.bounds.size.z / 2 + elem.transform.position.z;
			
			line.to = hlpManager.vector.getWorldToScreen(toBound, cam);
			
			lineData.Add(line);
			
			// The renderer is switched off only after its bounds have been read for all four
			// edges.
			elem.GetComponent<MeshRenderer>().enabled = false;
			
			count++;
			
		}
		
		
		// The list is copied into an array because setLineData takes one; its length is four times
		// the number of objects.
		cGlLine.lineData[] newlineData = new cGlLine.lineData[lineData.Count];
			
		for (int i = 0; i < newlineData.Length; i++)
		{
			newlineData[i] = lineData[i];
		}
		
		cLineRenderer.setLineData(newlineData);
		
	}
	
}
