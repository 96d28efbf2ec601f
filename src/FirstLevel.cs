/*
 * Drives the first level with the same stage scheme as FinalLevel, and Game.Update calls NivelUno
 * once per juego frame while it reports unfinished. Each stage from 2 to 25 tests the x position
 * of the latest object of the kind the previous stage requested, and a met threshold sends
 * AñadirObjetos with the next one-letter code. Unlike the final level, stage 1 waits on Game's
 * timer before the first request. After each call the stage number is taken from CambioEtapa and
 * MoverObjetos is sent. When the stage is outside 1 to 25 and the list holds no objects of any
 * kind, the finished flag is set for good.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FirstLevel : MonoBehaviour
{
    /// <summary>
    /// The Game object; only stage 1 uses it, to read and save the game timer.
    /// </summary>
    public GameObject game;
    public GameObject lista_objetos;
    /// <summary>
    /// Latched true in the all-empty branch and never cleared here. Game then starts calling
    /// SecondLevel.
    /// </summary>
    private bool level_one_over = false;
    private int etapa = 1;


    public void NivelUno()
    {

        if (etapa == 1)
        {
            // Copies the timer into Game's saved seconds whenever the whole-second value has
            // changed. GuardarTiempo stores (int)tiempo_juego outside inicio, so the two values
            // match after this step.
            if (game.GetComponent<Game>().ObtenerTiempoJuego() != game.GetComponent<Game>().ObtenerTiempoGuardado())
            {
                game.SendMessage("GuardarTiempo");
            }
            // The first request goes out only while the saved whole-second value is exactly 3.
            // With the timer at 2.9 nothing happens; at 3.1 the step above saves 3 and the m
            // request is sent.
            if (game.GetComponent<Game>().ObtenerTiempoGuardado() == 3)
            {
                lista_objetos.SendMessage("SetEtapa", etapa);
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 2)
        {
            // Threshold 0 means the next request waits until the previous object is at x = 0 or
            // below; x = 0.01 still waits.
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 3)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "p");
            }
        }
        else if (etapa == 4)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaPared().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "p");
            }
        }
        else if (etapa == 5)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaPared().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 6)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 7)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 8)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "p");
            }
        }
        else if (etapa == 9)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaPared().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 10)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 11)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 12)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "t");
            }
        }
        else if (etapa == 13)
        {
            // Stages 13 and 15 wait on the trampoline at x ≤ 7 rather than 0. For an object whose
            // x decreases, the next request therefore comes earlier than in the x = 0 stages.
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimoTrampolin().transform.position.x <= 7f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 14)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "t");
            }
        }
        else if (etapa == 15)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimoTrampolin().transform.position.x <= 7f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "p");
            }
        }
        else if (etapa == 16)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaPared().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 17)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 18)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 19)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "p");
            }
        }
        else if (etapa == 20)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaPared().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "t");
            }
        }
        else if (etapa == 21)
        {
            // Threshold 8: the f request fires once the last trampoline's x is 8 or less, for
            // example at 7.9 but not at 8.1.
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimoTrampolin().transform.position.x <= 8f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 22)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 8f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
            }
        }
        else if (etapa == 23)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaFisura().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 24)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (etapa == 25)
        {
            if (lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 0f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
            }
        }
        else if (lista_objetos.GetComponent<ListObject>().ObtenerTotalMonedas() == 0 &&
            lista_objetos.GetComponent<ListObject>().ObtenerTotalFisuras() == 0 &&
            lista_objetos.GetComponent<ListObject>().ObtenerTotalParedes() == 0 &&
            lista_objetos.GetComponent<ListObject>().ObtenerTotalTrampolines() == 0)
        {
            // Reached for any stage outside 1 to 25 once all four totals are 0; otherwise the
            // check repeats on the next call.
            level_one_over = true;
        }
        // The stage always comes back from CambioEtapa; NivelUno never sets etapa itself.
        etapa = lista_objetos.GetComponent<ListObject>().CambioEtapa();
        // Sent on every call, including while stage 1 is still waiting on the timer.
        lista_objetos.SendMessage("MoverObjetos");
    }

    /// <summary>
    /// Polled by Game.Update each juego frame to choose between this level and NivelDos.
    /// </summary>
    public bool NivelUnoTerminado()
    {
        return level_one_over;
    }
}
