using UnityEngine;

/// <summary>
/// On the score screen prefab root; JigSawScoreScreen only switches it on and off.
/// </summary>
public class animTexSwitcher : MonoBehaviour
{
}
