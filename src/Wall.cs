/*
 * Moves a wall left at the Game component's speed, using the same conversion as the trampoline,
 * stops it on request and destroys it on a Destructor trigger. Awake replaces any inspector-set
 * canvas with the object tagged Game.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    private float velocidad_wall;
    private Rigidbody2D rgbdwall;
    public GameObject canvas;

    private void Awake()
    {
        rgbdwall = GetComponent<Rigidbody2D>();
        canvas = GameObject.FindGameObjectWithTag("Game");
    }

    public void MoverPared()
    {
        velocidad_wall = canvas.GetComponent<Game>().ObtenerVelocidad() * 1.4f / (0.079f * Time.deltaTime);
        rgbdwall.velocity = Vector2.left * velocidad_wall;
    }

    public void DetenerPared()
    {
        rgbdwall.velocity = Vector2.left * 0f;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Destructor")
        {
            Destroy(gameObject);
        }
    }



}
