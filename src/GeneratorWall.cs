/*
 * Spawns one wall prefab at this object's position per call.
 */
using UnityEngine;

public class GeneratorWall : MonoBehaviour
{
    public GameObject wall_prefab;   

    public void CrearPared()
    {
        Instantiate(wall_prefab, transform.position, Quaternion.identity);
    }
}
