/*
 * Builds parallel grid lines from this object's position, converts their ends with
 * getWorldToScreen for cam and passes them to the cGlLine on the camera's object.
 */
using UnityEngine;

public class LineGrid : MonoBehaviour {
	
	public int thickness = 1;
	public string name;
	public Camera cam;
	public int count;
	public float lenght;
	public float offset;
	public Color col;
	public int depth;
	public CustomDataType.AxisDirection axis;
	
	void Start () {
		
		buildLineData();
		
	}
	
	public void buildLineData(){
		System.Collections.Generic.List<cGlLine.lineData> lineData = new System.Collections.Generic.List<cGlLine.lineData>();
		
		Vector3 defPos = gameObject.transform.position;
		
		// Each line runs lenght along z, and the next starts offset further along x, when axis is
		// Both; otherwise the axes swap. Example: count 3, lenght 10, offset 2 from the origin
		// gives lines at x 0, 2 and 4 from z 0 to z 10.
		for (int i = 0; i < count; i++)
		{
			cGlLine.lineData line = new cGlLine.lineData();
			line.thickness = thickness;
			line.color = col;
			line.depth = depth;
			
			Vector3 setPos = defPos;
			
			line.from = hlpManager.vector.getWorldToScreen(defPos, cam);
			
			if(axis == CustomDataType.AxisDirection.Both){
				setPos.z += lenght;
				defPos.x += offset;
			} else {
				setPos.x += lenght;
				defPos.z += offset;
			}
			
			line.to = hlpManager.vector.getWorldToScreen(setPos, cam);
			
			lineData.Add(line);
			
		}
		
		makeArray(lineData);
	}
	
	private void makeArray(System.Collections.Generic.List<cGlLine.lineData> lineData){
		
		cGlLine.lineData[] newlineData = new cGlLine.lineData[lineData.Count];
		
		for (int i = 0; i < newlineData.Length; i++)
		{
			newlineData[i] = lineData[i];
			
		}
		
		cam.gameObject.GetComponent<cGlLine>().setLineData(newlineData);
	}
	
}
