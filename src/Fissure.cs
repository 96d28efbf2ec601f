/*
 * Moves a fissure left at a speed derived from Game's player speed and stops it on request. It
 * removes itself on touching a Destructor-tagged collider and can replace itself with a hole
 * prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fissure : MonoBehaviour
{
    private float velocidad_fissure;
    private Rigidbody2D rgbdfissure;
    public GameObject hole_prefab; 
    public GameObject canvas;

    void Awake()
    {
        
        rgbdfissure = GetComponent<Rigidbody2D>();
        canvas = GameObject.FindGameObjectWithTag("Game");
    }

    public void MoverFisura()
    {
 
        // If vel_jugador used the same frame's deltaTime, the deltaTime cancels: voltage 0.5 gives
        // 0.5 × 1.4 / 0.079 ≈ 8.86 units per second.
        velocidad_fissure = canvas.GetComponent<Game>().ObtenerVelocidad()*1.4f/(0.079f*Time.deltaTime);
        
        rgbdfissure.velocity = Vector2.left * velocidad_fissure;
    }

    public void DetenerFisura()
    {
        rgbdfissure.velocity = Vector2.left * 0;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Destructor")
        {
            Destroy(this.gameObject);  
        }
    }

    public void CrearHole()
    {
        Instantiate(hole_prefab, this.gameObject.transform.position, Quaternion.identity);
        Destroy(this.gameObject);
    }

}
