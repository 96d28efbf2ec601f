/*
 * Spawns one trampoline prefab at this object's position, unrotated, per call.
 */
using UnityEngine;

public class GeneratorTrampoline : MonoBehaviour
{
    public GameObject trampoline_prefab;   

    public void CrearTrampolin()
    {
        Instantiate(trampoline_prefab, transform.position, Quaternion.identity);
    }
}
