using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{
    public Renderer targetRenderer;
    public int addZIndex;
    private int baseZIndex;

    void Awake()
    {
        DiagnosticManager.AwakeBegin(this);

        if (targetRenderer == null && renderer)
        {
            targetRenderer = renderer;
        }

        // sharedMaterial belongs to every renderer using it, so the offset applies to all of them.
        baseZIndex = targetRenderer.sharedMaterial.renderQueue;

        DiagnosticManager.AwakeEnd(this);
    }

    void Start()
    {
        DiagnosticManager.StartBegin(this);

        // Skips the add when the queue already equals base plus offset. For example, base 3000
        // with add 5 is 3005, and a second instance on the same material then leaves it there.
        if (targetRenderer.sharedMaterial.renderQueue != baseZIndex + addZIndex)
        {
            targetRenderer.sharedMaterial.renderQueue += addZIndex;
        }

        DiagnosticManager.StartEnd(this);
    }
}
