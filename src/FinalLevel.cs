/*
 * Drives the last level as a stage machine that Game.Update calls once per juego frame after level
 * two reports finished. Each call looks at the current stage. It reads the x position of the most
 * recent object of one kind from the object list, and when that x reaches the stage's threshold it
 * sends AñadirObjetos with a one-letter code. After the stage branch it always reads the stage
 * number back from the list's CambioEtapa and sends MoverObjetos, so the list, not this class,
 * decides when a stage ends. Once the stage is outside 1 to 38 and the list holds none of the four
 * kinds, the finished flag latches.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FinalLevel : MonoBehaviour
{
    public GameObject game;
    /// <summary>
    /// Object list GameObject. Every spawn request, stage query and movement goes through its
    /// ListObject component, by direct calls or by SendMessage, which invokes the named method on
    /// its components.
    /// </summary>
    public GameObject lista_objetos;
    /// <summary>
    /// Set to true only in the all-empty branch of NivelFinal and never reset here. Once it is
    /// true, Game stops calling NivelFinal and switches to fin.
    /// </summary>
    private bool level_final_over = false;
    /// <summary>
    /// Current stage. It starts at 1 and is replaced on every NivelFinal call by the value
    /// CambioEtapa returns.
    /// </summary>
    private int etapa = 1;


    /// <summary>
    /// Handles one frame of the level. In each stage n from 2 to 38, the getter being tested
    /// matches the letter requested in stage n-1: m with ObtenerUltimaMoneda, t with
    /// ObtenerUltimoTrampolin, f with ObtenerUltimaFisura, p with ObtenerUltimaPared. Each stage
    /// therefore waits on the object the previous stage asked for.
    /// </summary>
    public void NivelFinal()
    {          
        if (etapa == 1)
        {
            // Stage 1 passes the starting stage to the list and has no position condition, so the
            // first request goes out on the first call. SetEtapa is sent only here.
            lista_objetos.SendMessage("SetEtapa", etapa);
            lista_objetos.SendMessage("AñadirObjetos", "m");         
        }
        else if (etapa == 2)
        {                        
            // A request fires on the first call where the last coin's x is at or below 4. For
            // example, at x = 4.2 nothing is sent, and at x = 3.98 an m request is sent.
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 3)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "t");
            }
        }
        else if (etapa == 4)
        {
            // This stage uses 7 instead of 4, so the next request comes while the last trampoline
            // is further right. At x = 6.5 it already fires, where a threshold of 4 would still
            // wait.
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimoTrampolin().transform.position.x <= 7f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 5)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 6)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "t");
            }
        }
        else if (etapa == 7)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimoTrampolin().transform.position.x <= 4f)
            {
                // Stage 7 waits on the trampoline at x ≤ 4 and starts the f sequence, so stages 8
                // and 9 then test ObtenerUltimaFisura.
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 8)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 9)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 10)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 11)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 12)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "t");
            }
        }
        else if (etapa == 13)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimoTrampolin().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 14)
        {
            // Threshold 8.3 is the largest used here. For an object whose x decreases, 8.3 is met
            // before 4, so the next f follows the previous fissure more closely.
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 8.3f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 15)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "t");
            }
        }
        else if (etapa == 16)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimoTrampolin().transform.position.x <= 8.3f)
            {
                // First p request of this level; stage 17 then tests ObtenerUltimaPared.
                lista_objetos.SendMessage("AñadirObjetos", "p");
            }
        }
        else if (etapa == 17)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaPared().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 18)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 19)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 20)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 8.3f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 21)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "p");
            }
        }
        else if (etapa == 22)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaPared().transform.position.x <= 8.3f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "p");
            }
        }
        else if (etapa == 23)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaPared().transform.position.x <= 8.3f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "p");
            }
        }
        else if (etapa == 24)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaPared().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 25)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "p");
            }
        }
        else if (etapa == 26)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaPared().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "t");
            }
        }
        else if (etapa == 27)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimoTrampolin().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 28)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 29)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 30)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 31)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "t");
            }
        }
        else if (etapa == 32)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimoTrampolin().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 33)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 34)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 35)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 36)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 37)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 38)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 4f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (lista_objetos.GetComponent<ListObject>().ObtenerTotalMonedas() == 0 &&
            lista_objetos.GetComponent<ListObject>().ObtenerTotalFisuras() == 0 &&
            lista_objetos.GetComponent<ListObject>().ObtenerTotalParedes() == 0 &&
            lista_objetos.GetComponent<ListObject>().ObtenerTotalTrampolines() == 0)
        {
            // Reached for any stage number outside 1 to 38, and only when all four totals from the
            // list are 0. If any object remains, the flag stays false and the check repeats on the
            // next call.
            level_final_over = true;
        }
        // The stage for the next call always comes from CambioEtapa, even after the level is
        // finished. No branch here changes etapa directly.
        etapa = lista_objetos.GetComponent<ListObject>().CambioEtapa();
        // Sent on every call whatever the stage, including the first call and calls after the flag
        // is set.
        lista_objetos.SendMessage("MoverObjetos");
    }

    /// <summary>
    /// Polled by Game.Update to decide whether to keep calling NivelFinal or switch to fin.
    /// </summary>
    public bool NivelFinalTerminado()
    {
        return level_final_over;
    }
}
