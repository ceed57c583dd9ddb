/*
 * Removes this component as soon as Start runs.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BeOrthoToonShader : MonoBehaviour
{
    public float Rate;
    
    void Start()
    {
        Destroy(this);
    }
}
