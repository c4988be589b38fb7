/*
 * Statically batches the meshes under batchRoot once at Awake, between diagnostic begin and end
 * markers.
 */
using UnityEngine;

public class BatchManager : MonoBehaviour
{
    public GameObject batchRoot;

    void Awake()
    {
		DiagnosticManager.AwakeBegin (this);
		
        if (batchRoot)
        {
            StaticBatchingUtility.Combine(batchRoot);
        }
		
		DiagnosticManager.AwakeEnd (this);
    }
}
