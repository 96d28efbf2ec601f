using UnityEngine;

/// <summary>
/// Scrolls a trampoline left at the game's speed and removes it when it reaches the destructor.
/// </summary>
public class Trampoline : MonoBehaviour
{
    private float velocidad_trampoline;
    private Rigidbody2D rgbdtrampoline;
    private Animator anim_trampoline;
    public GameObject canvas;

    private void Awake()
    {
        rgbdtrampoline = GetComponent<Rigidbody2D>();
        anim_trampoline = GetComponent<Animator>();
        anim_trampoline.Play("normal_trampolin");
        canvas = GameObject.FindGameObjectWithTag("Game");
    }

    public void MoverTrampolin()
    {
        // ObtenerVelocidad already includes this frame's deltaTime, and dividing by deltaTime
        // cancels it, so the speed in world units per second is the same at any frame rate.
        // Example: speed 0.1 at deltaTime 0.02 gives 0.14/0.00158, about 88.6.
        velocidad_trampoline = canvas.GetComponent<Game>().ObtenerVelocidad() * 1.4f / (0.079f * Time.deltaTime);
        rgbdtrampoline.velocity = Vector2.left * velocidad_trampoline;
    }

    public void DetenerTrampolin()
    {
        rgbdtrampoline.velocity = Vector2.left * 0f;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Destructor")
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// A null name leaves the current animation unchanged.
    /// </summary>
    public void UpdateAnimTrampolin(string anim = null)
    {
        if (anim != null)
        {
            anim_trampoline.Play(anim);
        }
    }
}
