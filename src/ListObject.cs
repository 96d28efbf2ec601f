/*
 * Keeps one list per obstacle kind (walls, fissures, coins and trampolines) of the objects spawned
 * through generator objects, plus a stage counter. AñadirObjetos has a generator create an object,
 * finds it by tag and appends it, so each list runs from oldest to newest. Move and stop messages
 * are relayed to every listed object. The level script reads the newest entries, the list sizes
 * and the stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListObject : MonoBehaviour 
{
	public GameObject game, generador_monedas, generador_fisuras, generador_pared, generador_trampolines;
	List<GameObject> pared = new List<GameObject>();
	List<GameObject> fisuras = new List<GameObject>();
	List<GameObject> monedas = new List<GameObject>();
	List<GameObject> trampolin = new List<GameObject>();

	private GameObject [] buscador_pared, buscador_fisuras, buscador_monedas, 
	buscador_trampolines;
	/// <summary>
	/// Shared stage counter. AñadirObjetos advances it, SetEtapa overwrites it and CambioEtapa
	/// reads it.
	/// </summary>
	private int etapa = 1;
		
	
	/// <summary>
	/// Accepts "m", "f", "p" or "t". Any other value, null included, spawns nothing but still
	/// reaches the stage step at the end. SendMessage runs the generator method synchronously, so
	/// an object it instantiates is already found by the tag search on the next line.
	/// </summary>
	public void AñadirObjetos(string tipo_objeto = null)
	{
		if(tipo_objeto == "m")
		{
			generador_monedas.SendMessage("CrearMonedas");
			buscador_monedas = GameObject.FindGameObjectsWithTag("Money");
			/*Se verifica que no existan monedas en la lista, 
			y se agregan a la lista*/
			if(monedas.Count == 0 && buscador_monedas.Length != 0) 
			{
				// With an empty list the first tagged object found is taken; later calls take the
				// one found that the list does not hold yet, the one just created, since the tag
				// search returns the objects in no set order.
				monedas.Add(buscador_monedas[0]);	
			}
			else if(buscador_monedas.Length != 0)
			{
				// If every object found is already listed, Find returns null and that null is
				// appended. MoverObjetos later removes it.
				monedas.Add(System.Array.Find(buscador_monedas, nuevo => !monedas.Contains(nuevo)));	
			}
		}
		else if(tipo_objeto == "f")
		{
			generador_fisuras.SendMessage("CrearFisura");
			buscador_fisuras = GameObject.FindGameObjectsWithTag("Fissure");
			if(fisuras.Count == 0 && buscador_fisuras.Length != 0) 
			{
				fisuras.Add(buscador_fisuras[0]);
			}
			else if(buscador_fisuras.Length != 0)
			{
				fisuras.Add(System.Array.Find(buscador_fisuras, nuevo => !fisuras.Contains(nuevo)));	
			}
		}
		else if(tipo_objeto == "p")
		{
			generador_pared.SendMessage("CrearPared");
			buscador_pared = GameObject.FindGameObjectsWithTag("Wall");
			if(pared.Count == 0 && buscador_pared.Length != 0) 
			{
				pared.Add(buscador_pared[0]);		
			}
			else if(buscador_pared.Length != 0 )
			{
				pared.Add(System.Array.Find(buscador_pared, nuevo => !pared.Contains(nuevo)));		
			}	
		}
		else if(tipo_objeto == "t")
		{
			generador_trampolines.SendMessage("CrearTrampolin");
			buscador_trampolines = GameObject.FindGameObjectsWithTag("Trampoline");
			if(trampolin.Count == 0 && buscador_trampolines.Length != 0) 
			{
				trampolin.Add(buscador_trampolines[0]);
			}
			else if(buscador_trampolines.Length != 0)
			{
				trampolin.Add(System.Array.Find(buscador_trampolines, nuevo => !trampolin.Contains(nuevo)));	
			}
		}

		// The stage advances after every call made in the juego state, even if nothing was added.
		// For example, stage 4 becomes 5.
		if (game.GetComponent<Game>().ObtenerEstadoJuego() == Game.GameState.juego)
		{
			etapa++;
		}
	}

	public int CambioEtapa()
	{
		return etapa;
	}

	public void SetEtapa(int numero)
	{
		etapa = numero;
	}

	/// <summary>
	/// Destroyed objects compare equal to null under Unity's equality. Their entries are removed
	/// instead of messaged, so the counts can fall to zero.
	/// </summary>
	public void MoverObjetos() 
	{
		// Se verifica que no se encuentren objetos que se hayan destruidos
		for (int i = 0; i < pared.Count; i++) 
		{
			if(pared[i] != null)
			{
				pared[i].SendMessage("MoverPared");
			}
			else
			{
				pared.Remove(pared[i]);
			}
		}
		for (int i = 0; i < fisuras.Count; i++) 
		{
			if(fisuras[i] != null) 
			{
				fisuras[i].SendMessage("MoverFisura");
			}
			else
			{
				fisuras.Remove(fisuras[i]);
			}
		}
		for (int i = 0; i < monedas.Count; i++) 
		{
			if(monedas[i] != null)
			{
				monedas[i].SendMessage("MoverMoneda");
			}
			else
			{
				monedas.Remove(monedas[i]);
			}
		}
		for (int i = 0; i < trampolin.Count; i++) 
		{
			if(trampolin[i] != null)
			{
				trampolin[i].SendMessage("MoverTrampolin");
			}
			else
			{
				trampolin.Remove(trampolin[i]);
			}
		}
	}
	
	/// <summary>
	/// Skips destroyed entries without removing them; only MoverObjetos prunes them.
	/// </summary>
	public void DetenerMovimientoObjetos() 
	{	
		for (int i = 0; i < pared.Count; i++) 
		{
			if(pared[i] != null)
			{
				pared[i].SendMessage("DetenerPared");
			}
		}
		for (int i = 0; i < fisuras.Count; i++) 
		{
			if(fisuras[i] != null) 
			{
				fisuras[i].SendMessage("DetenerFisura");
			}
		}
		for (int i = 0; i < monedas.Count; i++) 
		{
			if(monedas[i] != null)
			{
				monedas[i].SendMessage("DetenerMoneda");
			}
		}
		for (int i = 0; i < trampolin.Count; i++) 
		{
			if(trampolin[i] != null)
			{
				trampolin[i].SendMessage("DetenerTrampolin");
			}
		}
	}

	/// <summary>
	/// Returns the newest entry. On an empty list, index -1 makes the indexer throw
	/// ArgumentOutOfRangeException. The other three getters behave the same way, so callers need a
	/// prior addition of that kind.
	/// </summary>
	public GameObject ObtenerUltimaMoneda()
	{
		return monedas[monedas.Count-1];
	}

	public GameObject ObtenerUltimaPared()
	{
		return pared[pared.Count-1];
	}

	public GameObject ObtenerUltimoTrampolin()
	{
		return trampolin[trampolin.Count-1];
	}

	public GameObject ObtenerUltimaFisura()
	{
		return fisuras[fisuras.Count-1];
	}

	/// <summary>
	/// Counts include destroyed entries until MoverObjetos prunes them.
	/// </summary>
	public int ObtenerTotalMonedas()
	{
		return monedas.Count;
	}
	public int ObtenerTotalParedes()
	{
		return pared.Count;
	}
	public int ObtenerTotalFisuras()
	{
		return fisuras.Count;
	}
	public int ObtenerTotalTrampolines()
	{
		return trampolin.Count;
	}
}
