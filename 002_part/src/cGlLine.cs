/*
 * Draws straight lines in screen space with GL after rendering, which Unity calls on scripts
 * attached to a camera. setLineData supplies the lines and turns drawing on unless the array is
 * empty, and clear turns drawing off until new data arrives. Because of GL.LoadOrtho, x and y run
 * from 0 to 1 across the screen.
 */
using UnityEngine;

public class cGlLine : MonoBehaviour {

	public Material mat;
	
	public class lineData{
		public Color color;
		public float depth;
		public Vector3 from;
		public Vector3 to;
		public int thickness = 1;
	}
	
	private lineData[] data;
	
	private bool isSet = false;
	
	public void setLineData(lineData[] inputData){
		data = inputData;
		
		// An empty array leaves isSet as it was, so drawing then loops over no lines.
		if(data.Length != 0 ){
			isSet = true;	
		}
	}

	public void clear(){
		DebugManager.cBug(this, "CLEAR");
		isSet = false;
	}

	void OnPostRender() { 
		if(isSet){
			GL.PushMatrix();
			mat.SetPass(0);
			GL.LoadOrtho();
			GL.Begin(GL.LINES);
			foreach(lineData lD in data){
				GL.Color(lD.color);

				// lineData is a class, so setting z here also changes the from and to stored in
				// the caller's objects.
				lD.from.z = lD.depth;
				lD.to.z   = lD.depth;
			
				
				GL.Vertex(lD.from);
				GL.Vertex(lD.to);
				// GL.LINES draws one pixel wide, so thickness n adds n-1 copies spaced one pixel
				// apart: vertical lines shift right and horizontal lines shift up. With thickness
				// 3 on an 800 pixel wide screen, a vertical line gets copies at x+0.00125 and
				// x+0.0025. Diagonal lines get no copies.
				if(lD.thickness != 0 && lD.thickness != 1){
					if(lD.from.x == lD.to.x){
						for(int i=0;i<lD.thickness-1;i++){
							GL.Vertex(new Vector3(lD.from.x + ((i+1)/(float)(Screen.width)), lD.from.y, lD.depth));
							GL.Vertex(new Vector3(lD.to.x + ((i+1)/(float)(Screen.width)), lD.to.y, lD.depth));
						}	
					}
					if(lD.from.y == lD.to.y){
						for(int i=0;i<lD.thickness-1;i++){
							GL.Vertex(new Vector3(lD.from.x, lD.from.y + ((i+1)/(float)(Screen.height)), lD.depth));
							GL.Vertex(new Vector3(lD.to.x, lD.to.y + ((i+1)/(float)(Screen.height)), lD.depth));
						}						
					}
				}
				
			}
 			GL.End();
			GL.PopMatrix();
		}
 	}
}
