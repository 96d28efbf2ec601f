/*
 * Spawns one fissure prefab at this object's position per CrearFisura call.
 */
using UnityEngine;

public class GeneratorFissure : MonoBehaviour
{
    public GameObject fissure_prefab;   

    public void CrearFisura()
    {
        Instantiate(fissure_prefab, transform.position, Quaternion.identity);
    }
}
