/*
 * Moves a coin left at a speed taken from Game, stops it on request, and destroys it when it
 * touches an object tagged Destructor.
 */
using UnityEngine;

public class Money : MonoBehaviour
{
	private float velocidad_monedas;
	private Rigidbody2D rgbdmoney;
	private Animator anim_money;
	public GameObject canvas;

	void Awake () 
	{	
		rgbdmoney = GetComponent<Rigidbody2D> ();
		anim_money = GetComponent<Animator> ();
		anim_money.Play ("color_monedas");
		canvas = GameObject.FindGameObjectWithTag("Game");
	}

	public void MoverMoneda() 
	{
		// Dividing by deltaTime turns a per-frame amount into a velocity. For example, a speed of
		// 0.1 at a deltaTime of 0.02 gives 0.14 / 0.00158 ≈ 88.6.
		velocidad_monedas = canvas.GetComponent<Game>().ObtenerVelocidad() * 1.4f/(0.079f * Time.deltaTime);
		rgbdmoney.velocity = Vector2.left * velocidad_monedas;
	}

	public void DetenerMoneda()
	{
		rgbdmoney.velocity = Vector2.left * 0;
	}	

	void OnTriggerEnter2D(Collider2D collider) 
	{
		if (collider.gameObject.tag == "Destructor") 
		{
			Destroy(gameObject);
		}
	}
}
