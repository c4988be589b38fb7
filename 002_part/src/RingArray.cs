/*
 * Holds the latest count Vector3 values in arrival order. Once full, each add shifts everything
 * one slot toward index 0, drops the oldest value and writes the new one at the end.
 */
using UnityEngine;

public class RingArray{

		public Vector3[] elements;
		public int elementsAdded;
		
		public RingArray(int count){
			elements = new Vector3[count];	
		}
		
		public void clear(){
			elements = new Vector3[elements.Length];
			elementsAdded = 0;
		}
		
		public void addElement(Vector3 element){
			if (elementsAdded >= elements.Length){
				// This is the same array, not a copy. The forward shift still works because each
				// slot is read before it is overwritten.
				Vector3[] elementsOld = elements;
				for(int i=0;i<elementsOld.Length-1;i++){
					elements[i] = elementsOld[i+1];
				}
				elements[elements.Length-1] = element;
			}else{
				elements[elementsAdded] = element;
				elementsAdded += 1;
			}
		}
	}
