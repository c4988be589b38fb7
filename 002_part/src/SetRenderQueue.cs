using UnityEngine;
using System.Collections.Generic;

public class SetRenderQueue : MonoBehaviour
{
    public Renderer targetRenderer;
    public int addZIndex;
    private int baseZIndex;
    // The queue each shared material had before any instance shifted it.
    private static Dictionary<Material, int> baseZIndexes = new Dictionary<Material, int>();

    void Awake()
    {
        DiagnosticManager.AwakeBegin(this);

        if (targetRenderer == null && renderer)
        {
            targetRenderer = renderer;
        }

        // sharedMaterial belongs to every renderer using it, so the offset applies to all of them.
        if (!baseZIndexes.TryGetValue(targetRenderer.sharedMaterial, out baseZIndex))
            baseZIndexes[targetRenderer.sharedMaterial] = baseZIndex = targetRenderer.sharedMaterial.renderQueue;

        DiagnosticManager.AwakeEnd(this);
    }

    void Start()
    {
        DiagnosticManager.StartBegin(this);

        // Skips the add when the queue already equals base plus offset. For example, base 3000
        // with add 5 is 3005, and a later instance on the same material then leaves it there.
        if (targetRenderer.sharedMaterial.renderQueue != baseZIndex + addZIndex)
        {
            targetRenderer.sharedMaterial.renderQueue += addZIndex;
        }

        DiagnosticManager.StartEnd(this);
    }
}
