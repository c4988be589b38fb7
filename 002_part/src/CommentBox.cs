/*
 * Stores a free-text inspector note, marked with TextAreaAttribute.
 */
using UnityEngine;

public class CommentBox : MonoBehaviour {
	
	[TextArea("Comment", 45)] public string comment;
}
