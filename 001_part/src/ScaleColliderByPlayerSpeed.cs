/*
 * At Start, grows the collider's scale on each axis by playerSpeed passed through rangeMapper with
 * the range 1.5–8.5 and target 0–0.75.
 */
using UnityEngine;

public class ScaleColliderByPlayerSpeed : MonoBehaviour
{
    public static float playerSpeed;
    public Collider collider;    

	// Use this for initialization
	void Start ()
    {
        float newScale = hlpManager.valueMapper.rangeMapper(playerSpeed, 1.5f, 8.5f, 0, 0.75f);

        collider.transform.localScale += new Vector3(newScale, newScale, newScale);
	}    
}
