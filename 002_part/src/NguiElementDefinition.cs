/*
 * Stores inspector entries, each named and marked as sprite or label, with sprite and collider
 * sizes; the class holds data only.
 */
using UnityEngine;

public class NguiElementDefinition : MonoBehaviour {
	
	public nguiElement[] nguiElements;
	
	[System.Serializable]
	public class nguiElement{
		
		public string name;
		
		public enum ElementType{
			UISprite,
			UILabel
		}
		
		public ElementType elementType;
		
		public Vector3 spriteSize;
		public Vector3 colliderSize;
	}
	
}
