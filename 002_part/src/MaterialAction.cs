/*
 * At start, swaps the top renderer's material for one from Resources/MatEnemies, chosen by the
 * current progress level from GameGlobals. It does nothing when no suffixes are configured or the
 * level is 0.
 */
using System;
using UnityEngine;

/// <summary>
/// Attach to enemies that need to change material to create the illusion of leveling up
/// </summary>
public class MaterialAction : MonoBehaviour
{    
    public MeshRenderer topLayerMeshRenderer;    
    public string[] materialsSuffix;
    public bool tryApplyToChildren = true;

    private int diffLevel;
    private Material baseMat;

	void Start ()
    {        
        // find the difficulty level
        diffLevel = Singleton<GameGlobals>.instance.getProgressLevel();

        // if we know which meshRenderer is up top and the base material
        baseMat = topLayerMeshRenderer.material;

        // is everything setup correctly?
        if(materialsSuffix.Length > 0 && diffLevel != 0)
        {
            // remove the (instance) string
            string[] token        = baseMat.name.Split("(Instance)"[0]);
            // Reading .material gives a per-renderer instance whose name carries an "(Instance)"
            // suffix; splitting on its first character '(' and trimming turns "Rock (Instance)"
            // into "Rock".
            token[0]              = token[0].Trim();

            //what should we apply - self or child?
            if(tryApplyToChildren == true)
            {
            }
            else
            {
                // no merging - the material should be located under
                // the Resources/MatEnemies dir.
                var mat = Resources.Load("MatEnemies/" + token[0] +
                        materialsSuffix[Mathf.Min(diffLevel, materialsSuffix.Length) - 1]) as Material;
                // The suffix index is Min(level, count) - 1, so level 1 takes the first suffix and
                // level 5 with three suffixes takes the last. If no such material exists, mat is
                // null and is still assigned.
                topLayerMeshRenderer.material = mat;
            }            
        }        
    }
}
