/*
 * Spawns one money prefab at this object's position per call.
 */
using UnityEngine;

public class GeneratorMoney : MonoBehaviour
{
    public GameObject money_prefab;
   
    public void CrearMonedas()
    {
        Instantiate(money_prefab, transform.position, Quaternion.identity);
    }
}
