using UnityEngine;

/// <summary>
/// Held by JigSawController as a reference only.
/// </summary>
public class autoPingPongY : MonoBehaviour
{
}
