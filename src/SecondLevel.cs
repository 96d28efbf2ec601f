/*
 * Scripts the second level as a fixed spawn sequence of 30 stages. Each call of NivelDos checks
 * the current stage. When the newest object of the kind placed by the previous stage has scrolled
 * left to a threshold x, it asks ListObject for the next object, and ListObject advances the
 * stage, which is read back at the end. After stage 30, the level is marked finished once every
 * object list is empty. Each call also moves all listed objects.
 */
using UnityEngine;

public class SecondLevel : MonoBehaviour 
{
	/// <summary>
	/// Local copy of ListObject's stage, refreshed at the end of every call, so a spawn made in one
	/// call is followed up on the next.
	/// </summary>
	private int etapa = 1;
	public GameObject game, lista_objetos;
	/// <summary>
	/// Set once the last stage has passed and all lists are empty; nothing here resets it.
	/// </summary>
	private bool level_two_over = false;

	public void NivelDos()
	{
		// Stage 1 also pushes 1 into ListObject. While the game state is not juego the stage does
		// not advance, so each call spawns another wall.
		if(etapa == 1)
		{
			// Envia la etapa actual a ListObject
			lista_objetos.SendMessage("SetEtapa", etapa); 
			// Metodo de ListObject, "envia 'p' para pared"
			lista_objetos.SendMessage("AñadirObjetos", "p");
		} 
		else if (etapa == 2)
		{
			
			// Each stage checks the newest object of the kind the previous stage added, so that
			// list is not empty when read. For example, stage 2 waits until the wall from stage 1
			// is at x <= 2, then adds a coin and the stage becomes 3.
			if (lista_objetos.GetComponent<ListObject>()
				.ObtenerUltimaPared().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "m");
			}
		}
		else if(etapa == 3)
		{
			if(lista_objetos.GetComponent<ListObject>()
				.ObtenerUltimaMoneda().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "p"); 
			}
		}
		else if(etapa == 4)
		{
			if(lista_objetos.GetComponent<ListObject>()
				.ObtenerUltimaPared().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "p"); 
			}
		}
		else if(etapa == 5)
		{
			if(lista_objetos.GetComponent<ListObject>()
				.ObtenerUltimaPared().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "f"); 
			}
		}
		else if(etapa == 6)
		{
			if(lista_objetos.GetComponent<ListObject>()
				.ObtenerUltimaFisura().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "f"); 
			}
		}
		else if(etapa == 7)
		{
			if(lista_objetos.GetComponent<ListObject>()
				.ObtenerUltimaFisura().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "m");	
			}
		}
		else if(etapa == 8)
		{
			if(lista_objetos.GetComponent<ListObject>()
				.ObtenerUltimaMoneda().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "p");		
			}
		}
		else if(etapa == 9)
		{
			if(lista_objetos.GetComponent<ListObject>()
				.ObtenerUltimaPared().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "f");	
			}
		}	
		else if(etapa == 10)
		{
			if(lista_objetos.GetComponent<ListObject>()
				.ObtenerUltimaFisura().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "f");	
			}
		}
		else if(etapa == 11)
		{
			if(lista_objetos.GetComponent<ListObject>()
				.ObtenerUltimaFisura().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "f");	
			}
		}
		else if(etapa == 12)
		{
			if(lista_objetos.GetComponent<ListObject>()
				.ObtenerUltimaFisura().transform.position.x <= 2f)
			{
				// Stage 12 adds the first trampoline, which stage 13 then checks.
				lista_objetos.SendMessage("AñadirObjetos", "t");	
			}
		}
		else if(etapa == 13)
		{
			if(lista_objetos.GetComponent<ListObject>()
				.ObtenerUltimoTrampolin().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "p");		
			}
		}
		else if(etapa == 14)
		{
			if(lista_objetos.GetComponent<ListObject>()
				.ObtenerUltimaPared().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "t");	
			}
		}
		else if(etapa == 15)
		{
			if(lista_objetos.GetComponent<ListObject>().ObtenerUltimoTrampolin().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "f");	
			}
		}
		else if(etapa == 16)
		{
			if(lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "t");	
			}
		}
		else if(etapa == 17)
		{
			if(lista_objetos.GetComponent<ListObject>().ObtenerUltimoTrampolin().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "m");	
			}
		}
		else if(etapa == 18)
		{
			if(lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "m");	
			}
		}	
		else if(etapa == 19)
		{
			if(lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "f");	
			}
		}
		else if(etapa == 20)
		{
			if(lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "p");	
			}
		}
		else if(etapa == 21)
		{
			if(lista_objetos.GetComponent<ListObject>().ObtenerUltimaPared().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "t");	
			}
		}
		else if(etapa == 22)
		{
			if(lista_objetos.GetComponent<ListObject>().ObtenerUltimoTrampolin().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "p");	
			}
		}
		else if(etapa == 23)
		{
			// Stages 23 and 25 to 28 use x <= 8 instead of 2, so the next object appears while the
			// previous one is still further right, spacing these closer together.
			if(lista_objetos.GetComponent<ListObject>().ObtenerUltimaPared().transform.position.x <= 8.0f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "p");	
			}
		}
		else if(etapa == 24)
		{
			if(lista_objetos.GetComponent<ListObject>().ObtenerUltimaPared().transform.position.x <= 2f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "f");	
			}
		}
		else if(etapa == 25)
		{
			if(lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 8.0f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "m");	
			}
		}
		else if(etapa == 26)
		{
			if(lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 8.0f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "m");	
			}
		}
		else if(etapa == 27)
		{
			if(lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 8.0f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "f");	
			}
		}
		else if(etapa == 28)
		{
			if(lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 8.0f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "p");	
			}
		}
		else if(etapa == 29)
		{
			if(lista_objetos.GetComponent<ListObject>().ObtenerUltimaPared().transform.position.x <= 2.0f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "m");	
			}
		}
		else if(etapa == 30)
		{
			if(lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 2.0f)
			{
				lista_objetos.SendMessage("AñadirObjetos", "m");	
			}
		}
		else if(lista_objetos.GetComponent<ListObject>().ObtenerTotalMonedas() == 0 && 
			lista_objetos.GetComponent<ListObject>().ObtenerTotalFisuras() == 0 &&
			lista_objetos.GetComponent<ListObject>().ObtenerTotalParedes() == 0 &&
			lista_objetos.GetComponent<ListObject>().ObtenerTotalTrampolines() == 0)
		{
			// Reached on calls after stage 30. The counts drop to zero only once MoverObjetos has
			// pruned destroyed objects. Since pruning runs below this check, the finish is seen
			// one call after the last object is removed.
			level_two_over = true;
		}
		// Reads back the stage that AñadirObjetos may have advanced during this call.
		etapa = lista_objetos.GetComponent<ListObject>().CambioEtapa();
		// Movement runs on every call and in every stage, after any spawn, so a new object moves
		// at once.
		lista_objetos.SendMessage("MoverObjetos");
	}

	/// <summary>
	/// Polled by the caller; true only after the end check above has passed.
	/// </summary>
	public bool NivelDosTerminado()
	{
		return level_two_over;
	}
}
