/*
 * Runs a staged tutorial: an integer stage picks the instruction text, and some stages spawn
 * coins, walls, fissures or trampolines by sending string-named messages to the object list. Each
 * call to ComenzarTutorial shows the current stage and then tells the list to move its objects, so
 * guard counters keep repeated calls from spawning again. Siguiente advances the stage only while
 * the game is in its tutorial state and the list's counts match a finished demonstration.
 * InicializacionVarTutorial has to run first. After the last stage, the panel and button are
 * hidden and the game object is sent CambiarEstadoJuego with "inicio" plus three more messages.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public GameObject game; // GAMEOBJECT GAME
    public GameObject lista_objetos; // GAMEOBJECT LISTA OBJETOS
    public GameObject area_txt_tutorial; // GAMEOBJECT INSTRUCCIONES DE TUTORIAL
    public GameObject siguiente; // GAMEOBJECT BOTÓN SIGUIENTE
    public Button btn_siguiente; // BUTTON BOTÓN SIGUIENTE
    public Text txt_tutorial; // TEXT INSTRUCCIONES DE TUTORIAL
    /// <summary>
    /// i, j, k and m count spawns or one-time actions for each object kind. The stage branches
    /// compare them to exact values, so each spawn happens only once even though the branch runs on
    /// every call.
    /// </summary>
    private int i; // VARIABLE PARA CREAR MONEDAS
    private int j; // VARIABLE PARA CREAR PAREDES
    private int k; // VARIABLE PARA CREAR FISURAS
    private int m; // VARIABLE PARA CREAR TRAMPOLINES
    /// <summary>
    /// Stages here only ever set this to 1, 2 or 3. The checks for 0 in stage 13 and in Siguiente
    /// pass only after other code sets it to 0 through CambiarOpcionVelTutorial.
    /// </summary>
    private int opcion_vel_tutorial; // VARIABLE PARA ESCOGER VELOCIDAD DE LA SIGUIENTE INSTRUCCIÓN
    private bool tutorial_over; // VARIABLE PARA DETERMINAR SI EL TUTORIAL SE TERMINÓ
    private int etapa;// VARIABLE PARA GENERAR LAS DISTINTAS INDICACIONES DEL TUTORIAL

    private void Awake()
    {
        area_txt_tutorial.SetActive(false);
        DesactivarButtonSiguiente();
    }

    /// <summary>
    /// Must run before the first ComenzarTutorial. etapa otherwise defaults to 0, which matches no
    /// branch, so only MoverObjetos would be sent. Calling it again restarts the tutorial from
    /// stage 1 with speed option 2.
    /// </summary>
    public void InicializacionVarTutorial()
    {
        i = 0;
        j = 0;
        k = 0;
        m = 0;
        CambiarOpcionVelTutorial(2);
        tutorial_over = false;
        etapa = 1;
    }

    /// <summary>
    /// The stage never changes here, only in Siguiente. So a branch repeats on every call until the
    /// button is pressed, and its spawns are guarded by the counters.
    /// </summary>
    public void ComenzarTutorial() // INDICACIONES DE LA ETAPA (TUTORIAL)
    {
        if (etapa == 1)
        {
            txt_tutorial.text = "Aparecen  4  tipos  de  objetos:\n- Monedas\n- Fisuras\n- Paredes\n- Trampolín";
        }
        else if (etapa == 2)
        {
            txt_tutorial.text = "El  jugador  debe  contraer  el  músculo  para  que  el  auto  se  mueva. La  intensidad  de  la  contracción  muscular  determina  que  tan  rápido  o  lento  se  mueve  el  personaje.";
        }
        else if (etapa == 3)
        {
            txt_tutorial.text = "- Si  la  intensidad  de  la  contracción  muscular  es  alta,  el  movimiento  es  más  rápido.\n- Si  la  intensidad  de  la  contracción  muscular  es  baja,  el  movimiento  es  más  lento.";
        }
        else if (etapa == 4)
        {
            txt_tutorial.text = "También,  la  intensidad  de  la  contracción  muscular  afecta  a  los  objetos  en  juego  de  la  siguiente  forma:";
        }
        else if (etapa == 5)
        {
            txt_tutorial.text = "- Si  la  intensidad  es  alta,  las  paredes  y  fisuras  son  destruidas  y   esquivadas,  respectivamente.\n- Si  la intensidad  es  baja,  el  jugador  choca  con  la  pared  y  la  fisura  se  transforma  en  un  agujero  donde  el  jugador  cae.";
        }
        else if (etapa == 6)
        {
            txt_tutorial.text = "El  auto  se  eleva  en  el  aire  si  pasa  sobre  un  trampolín  y  la  altura  alcanzada  depende  también  de  la  intensidad  de  la  contracción  muscular.  A  mayor  intensidad,  más  altura.";
        }
        else if (etapa == 7)
        {
            txt_tutorial.text = "A  continuación,  se  describirán  los  objetos  que  aparecen  en  el  juego:";
        }
        else if (etapa == 8)
        {
            // The first call shows the text and spawns one coin. After that, a new coin spawns
            // whenever the newest one has moved to x 2 or less, until i reaches 8, so eight coins
            // appear in total, one after another.
            if (i == 0)
            {
                txt_tutorial.text = "Las  monedas  dan  puntaje  y  se  recolectan  cuando  el  jugador  las  toca.";
                lista_objetos.SendMessage("AñadirObjetos", "m");
                i++;

            }
            else if (i < 8 && lista_objetos.GetComponent<ListObject>().ObtenerUltimaMoneda().transform.position.x <= 2f)
            {
                lista_objetos.SendMessage("AñadirObjetos", "m");
                i++;
            }

            // The button is re-evaluated on every call, so it shows only while the list reports no
            // coins.
            if (lista_objetos.GetComponent<ListObject>().ObtenerTotalMonedas() == 0)
            {
                ActivarButtonSiguiente();
            }
            else
            {
                DesactivarButtonSiguiente();
            }
        }
        else if (etapa == 9)
        {
            txt_tutorial.text = "Las  paredes  pueden  ser  destruidas  o  esquivadas.\n- Se  esquivan  con  un  trampolín,  pero  no  se  contabiliza  en  el  marcador.\n- Se  destruyen  dependiendo  de  la  intensidad  de  la  contracción  muscular.";
        }
        else if (etapa == 10)
        {
            txt_tutorial.text = "Para  un  mayor  entendimiento,  se  mostrarán  dos  casos:";
        }
        else if (etapa == 11)
        {
            // Spawns the single wall for the fast case once. j becomes 1, which lets stage 13 add
            // exactly one more.
            if (j == 0)
            {
                txt_tutorial.text = "El  primero  muestra  al  vehículo  moviéndose  relativamente  rápido,  que  será  producto  de  una  contracción  muscular  de  intensidad  alta.";
                lista_objetos.SendMessage("AñadirObjetos", "p");
                j++;
            }


            if (lista_objetos.GetComponent<ListObject>().ObtenerTotalParedes() == 0)
            {
                ActivarButtonSiguiente();
            }
            else
            {
                DesactivarButtonSiguiente();
            }
        }
        else if (etapa == 12)
        {
            txt_tutorial.text = "Para  este  caso, la  pared  fue  destruida.  Mientras  la  intensidad  de  la contracción  sea  alta,  el  objeto  se  destruirá.";
        }
        else if (etapa == 13)
        {
            txt_tutorial.text = "En  el  segundo  caso,  el movimiento  es  más  lento  en  comparación  con  el  anterior,  producto  de  una  contracción  muscular  de  menor  intensidad.";
            // After stage 11, j < 2 lets exactly one more wall through. The same step switches to
            // speed option 1 for the slow case.
            if (j < 2)
            {
                lista_objetos.SendMessage("AñadirObjetos", "p");
                j++;
                CambiarOpcionVelTutorial(1);
            }

            // Here the button needs the wall still standing, one wall in the list, with the speed
            // option at 0. Siguiente also counts this state as finished.
            if (lista_objetos.GetComponent<ListObject>().ObtenerTotalParedes() == 1 && ObtenerOpcionVelTutorial() == 0)
            {
                ActivarButtonSiguiente();
            }
            else
            {
                DesactivarButtonSiguiente();
            }
        }
        else if (etapa == 14)
        {
            txt_tutorial.text = "y  como  consecuencia, el  jugador  choca  contra  la  pared,  producto  de  una  intensidad  de  contracción  muscular  baja.";
        }
        else if (etapa == 15)
        {
            txt_tutorial.text = "Las  fisuras  se  esquivan  cuando  el  jugador:";
            // Removes the wall left standing from the slow case, only once. k moves to 1, so stage
            // 19 can spawn its fissure.
            if (k == 0)
            {
                Destroy(lista_objetos.GetComponent<ListObject>().ObtenerUltimaPared());
                k++;
            }
           
            // Set on every call of this stage, restoring speed option 2 for the next
            // demonstrations.
            CambiarOpcionVelTutorial(2);
        }
        else if (etapa == 16)
        {
            txt_tutorial.text = "- Está  en  el  suelo  y  con  una  contracción  muscular  de  intensidad  alta,  sino  cae  por  un  agujero.\n- Está  en  el  aire  por  usar  un  trampolín,  pero  si  al  descender  no  se  aleja  lo  suficiente, cae  por  el  agujero.";
        }
        else if (etapa == 17)
        {
            txt_tutorial.text = "Al  igual  que  las  paredes, las  fisuras  se  pueden  esquivar  con  una  contracción  muscular  de  intensidad  alta.";
        }
        else if (etapa == 18)
        {
            txt_tutorial.text = "Ahora,  se  mostrarán  dos  casos  como  ejemplo:";
        }
        else if (etapa == 19)
        {
            txt_tutorial.text = "El  primero  muestra  al  auto  moviéndose  relativamente  rápido,  producto  de  una  contracción  muscular  de  intensidad  alta.";

            // k == 1 holds only after stage 15 removed the wall, so the fast-case fissure spawns
            // once and k moves to 2.
            if (k == 1)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
                k++;

            }

            if (lista_objetos.GetComponent<ListObject>().ObtenerTotalFisuras() == 0)
            {
                ActivarButtonSiguiente();
            }
            else
            {
                DesactivarButtonSiguiente();
            }
        }
        else if (etapa == 20)
        {
            txt_tutorial.text = "Para  este  caso, la  fisura  se  esquiva, debido  a  la  intensidad  alta  de  la  contracción  muscular.";
        }
        else if (etapa == 21)
        {
            txt_tutorial.text = "Para  el  segundo  caso, la  contracción  muscular  será  menor  comparada  con  la  anterior.";
            // k == 2 means the fast-case fissure has already spawned. The slow case spawns one
            // more and selects option 1.
            if (k == 2)
            {
                lista_objetos.SendMessage("AñadirObjetos", "f");
                k++;
                CambiarOpcionVelTutorial(1);

            }

            // Unlike the slow wall case, the button waits for the list to report no fissures at
            // all.
            if (lista_objetos.GetComponent<ListObject>().ObtenerTotalFisuras() == 0)
            {
                ActivarButtonSiguiente();
            }
            else
            {
                DesactivarButtonSiguiente();
            }
        }
        else if (etapa == 22)
        {
            txt_tutorial.text = "y  como  se  aprecia, el  jugador  cae  por  un  agujero, por  la  baja  intensidad  de  la  contracción  muscular.";
        }
        else if (etapa == 23)
        {
            txt_tutorial.text = "Un  trampolín  ayuda  a  evitar  obstáculos  y  se  activan  dependiendo  de  la  velocidad  que  tenga  el  jugador.";
            if (m == 0)
            {
                // FindGameObjectWithTag returns a single object, so at most one object tagged Hole
                // is destroyed, and only once, because m moves to 1 for stage 25.
                Destroy(GameObject.FindGameObjectWithTag("Hole"));
                m++;
            }

            // Speed option 3 is set on every call of this stage.
            CambiarOpcionVelTutorial(3);
        }
        else if (etapa == 24)
        {
            txt_tutorial.text = "Para  mayor  entendimiento,  se  utilizarán  2  ejemplos:\nEl  primero  muestra  al  vehículo  se  mueve  rápidamente  por  una  contracción  muscular  de  intensidad  alta.";
        }
        else if (etapa == 25)
        {

            // m steps from 1 to 3 across this stage. A trampoline spawns first, and the fissure
            // only after that trampoline has moved to x 8.3 or less. Until then no text is set
            // here, so the stage 24 text stays on screen.
            if (m == 1)
            {
                lista_objetos.SendMessage("AñadirObjetos", "t");
                m++;
            }

            if (m == 2 && lista_objetos.GetComponent<ListObject>().ObtenerUltimoTrampolin().transform.position.x <= 8.3f)
            {
                txt_tutorial.text = "Ahora  aparece  una  fisura  que  se  esquiva  con  el  trampolín.";
                lista_objetos.SendMessage("AñadirObjetos", "f");
                m++;

            }

            // The button waits until the list holds neither a fissure nor a trampoline.
            if (lista_objetos.GetComponent<ListObject>().ObtenerTotalFisuras() == 0 && lista_objetos.GetComponent<ListObject>().ObtenerTotalTrampolines() == 0)
            {
                ActivarButtonSiguiente();
            }
            else
            {
                DesactivarButtonSiguiente();
            }
        }
        else if (etapa == 26)
        {
            txt_tutorial.text = "Para  este  caso,  el  vehículo  esquivó  el  obstáculo  llegando  hasta  cierta  altura. A  mayor  intensidad  de  una  contracción  muscular,  mayor  la  altura  alcanzada.";
        }
        else if (etapa == 27)
        {
            // m == 3 spawns the second, slow-case trampoline once. Option 1 is reapplied on every
            // call below.
            if (m == 3)
            {
                txt_tutorial.text = "En  el  segundo, el  movimiento  del  vehículo  es  más  lento.";
                lista_objetos.SendMessage("AñadirObjetos", "t");
                m++;
            }

            CambiarOpcionVelTutorial(1);

            if (lista_objetos.GetComponent<ListObject>().ObtenerTotalTrampolines() == 0)
            {
                ActivarButtonSiguiente();
            }
            else
            {
                DesactivarButtonSiguiente();
            }

        }
        else if (etapa == 28)
        {
            txt_tutorial.text = "Y  producto  de  ello,  el  trampolín  no  se  activa.\nTambién,  puede  ocurrir  que  la  altura  alcanzada  sea  baja.";
        }
        else if (etapa == 29)
        {
            txt_tutorial.text = "Hasta  aquí  llega  el  tutorial.\nEs  hora  de  jugar.  Buena  suerte.";
            tutorial_over = true; // SE TERMINÓ EL TUTORIAL
        }
        else if (tutorial_over)
        {
            // Reached once Siguiente moves etapa past 29. This branch and its messages repeat on
            // each call made while etapa stays past 29.
            area_txt_tutorial.SetActive(false);
            siguiente.SetActive(false);
            game.SendMessage("CambiarEstadoJuego", "inicio"); // PANTALLA INICIO
            game.SendMessage("TiempoJuego"); // SE CAMBIA EL TIEMPO DE JUEGO (DIFICULTAD)
            game.SendMessage("VelJugador"); // SE CAMBIA LA VELOCIDAD DEL JUGADOR (DIFICULTAD)
            game.SendMessage("GuardarTiempo"); // SE INICIALIZA TIMERUNSCALED (CONTADOR DE TIEMPO FIJO)

        }
       
        // Sent on every call whatever the stage, so spawned objects keep moving. SendMessage
        // resolves methods by name at run time, so renaming a receiving method gives no compile
        // error.
        lista_objetos.SendMessage("MoverObjetos");
    }

    public void ActivarAreaTxtTutorial()
    {
        area_txt_tutorial.SetActive(true);
    }

    public void ActivarButtonSiguiente()
    {
        siguiente.SetActive(true);
    }

    public void DesactivarButtonSiguiente()
    {
        siguiente.SetActive(false);
    }

    public void CambiarOpcionVelTutorial(int opcion)
    {
        opcion_vel_tutorial = opcion;
    }

    public int ObtenerOpcionVelTutorial()
    {
        return opcion_vel_tutorial;
    }

    public void Siguiente()
    {
        // Outside the tutorial state a press does nothing.
        if (game.GetComponent<Game>().ObtenerEstadoJuego() == Game.GameState.tutorial) // SI EL ESTADO DEL JUEGO ES TUTORIAL
        {
            // The list can't hold both 0 and 1 objects of one kind, so at most four of the six
            // checks are true, and exactly four means the demonstration has finished. Example: an
            // empty list passes coins, walls, fissures and trampolines, which makes 4. One wall
            // with option 0 swaps the walls-0 check for the walls-1 check, still 4. One wall with
            // option 1 gives 3, so the stage stays.
            int cont = 0;

            if (lista_objetos.GetComponent<ListObject>().ObtenerTotalMonedas() == 0)
            {
                cont++;
            }
            if (lista_objetos.GetComponent<ListObject>().ObtenerTotalParedes() == 0)
            {
                cont++;
            }
            if (lista_objetos.GetComponent<ListObject>().ObtenerTotalFisuras() == 0)
            {
                cont++;
            }
            if (lista_objetos.GetComponent<ListObject>().ObtenerTotalParedes() == 1 && ObtenerOpcionVelTutorial() == 0)
            {
                cont++;
            }
            if (lista_objetos.GetComponent<ListObject>().ObtenerTotalFisuras() == 1 && ObtenerOpcionVelTutorial() == 0)
            {
                cont++;
            }
            if (lista_objetos.GetComponent<ListObject>().ObtenerTotalTrampolines() == 0)
            {
                cont++;
            }


            if (cont == 4) // CUANDO NO HAY OBJETOS MOSTRADOS EN EL JUEGO
            {
                etapa++;
            }
        }

    }

}
