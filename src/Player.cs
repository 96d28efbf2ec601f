/*
 * Resolves the player's contacts with spawned objects using the voltage read from Game. Above 0.5,
 * the player breaks walls, crosses fissures and bounces on trampolines; at or below 0.5, walls and
 * fissures kill. Collected coins, broken walls and crossed fissures are counted only in the juego
 * state, and Register reads these counters when saving a score. A death ends the game in the juego
 * state and otherwise notifies the tutorial object.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	private Animator animator_player;
	private Rigidbody2D rgbdplayer;
	private int cant_monedas, cant_pared, cant_fisuras, opcion;
	private float volt_recibido;
	public GameObject game, tutorial;

	void Awake()
	{
		animator_player = GetComponent<Animator>();
		rgbdplayer = GetComponent<Rigidbody2D>();
	}

	/// <summary>
	/// Maps the cached voltage band to an upward speed, from (4,5] giving 9 down to (0.5,1] giving
	/// 5. For example, 3.5 falls in (3,4] and gives 8. Values at or below 0.5, or above 5, set the
	/// upward speed to 0.
	/// </summary>
	public void Salto()
	{
		if(volt_recibido > 4.0f && volt_recibido <= 5.0f) 
		{
			rgbdplayer.velocity = Vector2.up*9;
		}
		else if (volt_recibido > 3.0f && volt_recibido <= 4.0f) 
		{
			rgbdplayer.velocity = Vector2.up*8; 
		}
		else if (volt_recibido > 2.0f && volt_recibido <= 3.0f) 
		{
			rgbdplayer.velocity = Vector2.up*7; 
		}
		else if (volt_recibido > 1.0f && volt_recibido <= 2.0f) 
		{
			rgbdplayer.velocity = Vector2.up*6; 
		}
		else if (volt_recibido > 0.5f && volt_recibido <= 1.0f) 
		{
			rgbdplayer.velocity = Vector2.up*5; 
		}
		else
			rgbdplayer.velocity = Vector2.up*0; 
	}

	public void UpdateState (string estado = null)
	{	
		if (estado != null) 
		{
			animator_player.Play (estado);
		} 
	}

	void OnTriggerEnter2D(Collider2D collider) 
	{
		// The voltage is re-read on every trigger, before any tag check, so Salto below uses the
		// value from this same contact.
		volt_recibido = game.GetComponent<Game>().ObtenerVoltaje();
		if (collider.gameObject.tag == "Money" ) 
		{
			Destroy(collider.gameObject);
			if (game.GetComponent<Game>().ObtenerEstadoJuego() == Game.GameState.juego) 
			{	
				cant_monedas++;
			}
		}
		if(collider.gameObject.tag == "Wall")
		{
			if(volt_recibido <= 0.5f) // Bajo el umbral, el jugador muere
			{
				UpdateState("muerte_jugador");
				if (game.GetComponent<Game>().ObtenerEstadoJuego() == Game.GameState.juego) 
				{
					game.SendMessage("CambiarEstadoJuego","fin");
				}
				else
				{
					tutorial.SendMessage("CambiarOpcionVelTutorial", opcion);
				}

			}
			else// Sobre el umbral, el jugador sigue vivo
			{
				Destroy(collider.gameObject);
				if (game.GetComponent<Game>().ObtenerEstadoJuego() == Game.GameState.juego) 
				{
					cant_pared++;
				}
			}
		}

		if(collider.gameObject.tag == "Fissure") 
		{
			if(volt_recibido <= 0.5f) 
			{
				collider.gameObject.SendMessage("CrearHole"); // Aparece animacion de pozo
				// The death animation depends on height: y within [0, 0.1] picks muerte_caida, and
				// any other height picks muerte_caida_2.
				if(gameObject.transform.position.y >= 0 && gameObject.transform.position.y <= 0.1f) {
					UpdateState("muerte_caida");// Animacion de muerte 
				}
				else
				{
					UpdateState("muerte_caida_2");// Animacion de muerte 
				}
				if (game.GetComponent<Game>().ObtenerEstadoJuego() == Game.GameState.juego) 
				{
					game.SendMessage("CambiarEstadoJuego","fin");
				}
				else
				{
					tutorial.SendMessage("CambiarOpcionVelTutorial", opcion);
				}
			}
			else
			{
				if (game.GetComponent<Game>().ObtenerEstadoJuego() == Game.GameState.juego) 
				{
					cant_fisuras++;
				}
			}
		}

		if(collider.gameObject.tag == "Trampoline" ) 
		{
			// Trampolines react only in the juego or tutorial state.
			if(game.GetComponent<Game>().ObtenerEstadoJuego() == Game.GameState.juego || 
				game.GetComponent<Game>().ObtenerEstadoJuego() == 
				Game.GameState.tutorial)
			{
				if(volt_recibido > 0.5f) 
				{
					collider.gameObject.SendMessage("UpdateAnimTrampolin", "uso_trampolin");
					Salto();
					collider.gameObject.SendMessage("UpdateAnimTrampolin", "normal_trampolin");
				}
			}
		}
	}

	public int GetCantWalls()
	{
		return cant_pared;
	}

	public int GetCantMoneys()
	{
		return cant_monedas;
	}

	public int GetCantFissures()
	{
		return cant_fisuras;
	}
}
