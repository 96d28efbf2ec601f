/*
 * Runs the game as a state machine over GameState: Update does the per-frame work for the current
 * state, and the menu and calibration methods switch states through CambiarEstadoJuego. In juego
 * it advances the timer, score and speed, then gives the frame to the first unfinished level among
 * FirstLevel, SecondLevel and FinalLevel. It switches to fin when all three report finished. Speed
 * is the sensor voltage, or a fixed tutorial value, times deltaTime, and it scrolls the background
 * and ground. The timer tiempo_juego and the whole-second snapshot save_time are shared with the
 * levels and calibration, which time steps by comparing them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour
{

    #region Variables
    public RawImage fondo;
    public RawImage suelo;
    public GameObject portada;
    public GameObject portada_fin;
    public GameObject score;
    public GameObject jugador;
    public GameObject sensor;
    public GameObject tiempo;    
    public GameState estado;
    /// <summary>
    /// Scroll offset added per frame. It is set only by VelJugador and is read by Fissure through
    /// ObtenerVelocidad.
    /// </summary>
    private float vel_jugador;
    private float volt_sensor = 0f;    
    /// <summary>
    /// Seconds accumulated while in juego, tutorial, fin or calibracion. TiempoJuego resets it to 0
    /// when called in any other state.
    /// </summary>
    private float tiempo_juego;
    /// <summary>
    /// Whole-second snapshot of tiempo_juego taken by GuardarTiempo, or 0 if taken in inicio.
    /// </summary>
    private int save_time;
    public Text txt_time_game;
    public Text txt_monedas;
    public Text txt_paredes;
    public Text txt_breakpath;
    public Text txt_velocidad_juego;
    public Text txt_warningarduino;
    public GameObject registro;
    public GameObject nivel_uno;
    public GameObject nivel_dos;
    public GameObject nivel_final;
    public GameObject lista_objetos;
    public GameObject tutorial;
    /// <summary>
    /// Latch so that the fin timestamp is taken only once.
    /// </summary>
    private bool tiempo_fin_guardado = false;
    /// <summary>
    /// Set by RegisterIsCompleted. While it is true in fin, the end cover is shown and space
    /// returns to the main scene.
    /// </summary>
    private bool register_completed = false;


    //Menu
    public GameObject menu_options;
    public Button btn_start;
    public Button btn_register;
    public Button btn_exit;
    public Button btn_tutorial;

    //Calibrar
    public GameObject calibrar;
    public Button btn_calibrate;

    /// <summary>
    /// Fase de la calibración
    /// </summary>
    public GameObject area_txt_calibracion;
    public GameObject siguiente;
    public Button btn_siguiente;
    public Text txt_calibracion;
    /// <summary>
    /// Calibration step, 1 to 3. Calibrar sets it to 1, BtnSiguientePresionado advances it, and it
    /// is reset to 1 after step 3.
    /// </summary>
    int fase;

    #endregion

    /// <summary>
    /// Hides the end, score, registration and timer panels and the warning and calibration text
    /// before the first Update.
    /// </summary>
    void Awake()
    {
        portada_fin.SetActive(false);
        score.SetActive(false);
        registro.SetActive(false);
        tiempo.SetActive(false);
        txt_warningarduino.enabled = false;
        area_txt_calibracion.SetActive(false);
        BtnSiguienteDesactivado();
    }

    // Update is called once per frame
    void Update()
    {
        
        // Runs every frame in inicio, re-enabling the cover and menu and keeping the player
        // stopped.
        if (estado == GameState.inicio)
        {
            portada.SetActive(true);
            menu_options.SetActive(true);
            jugador.SendMessage("UpdateState", "auto_detenido");            
            BtnCalibrarActivado();
        }        
        else if (estado == GameState.historial)
        {
            portada.SetActive(false);
            menu_options.SetActive(false);
        }
        else if (estado == GameState.tutorial)
        {
            TiempoJuego();
            VelJugador();
            tutorial.SendMessage("ComenzarTutorial");

            // Option 0 leaves the player without the mov_auto update. Options 1 to 3 give it a
            // fixed voltage in VelJugador.
            if (tutorial.GetComponent<Tutorial>().ObtenerOpcionVelTutorial() != 0)
            {
                jugador.SendMessage("UpdateState", "mov_auto");
            }
            Avanzar();
        }
        else if (estado == GameState.calibracion)
        {
            if (fase == 1)
            {
                txt_calibracion.text = "Coloque  el  antebrazo  en  una  superficie  plana  y  no  contraiga  el  músculo  bíceps.  Presione  \"siguiente\"  para  calibrar.";
            }
            else if (fase == 2)
            {
                txt_calibracion.text = "Mantenga  la  posición  por  5  segundos  hasta  que  aparezca  el  botón  \"siguiente\".";
                        // The timer and snapshot are updated together each frame, so the saved
                        // value tracks the timer. The button stays hidden until the value exceeds
                        // 5, that is, from 6.0 accumulated seconds.
                        TiempoJuego();
                        GuardarTiempo();
                        if (ObtenerTiempoGuardado() <= 5  )
                        {
                            BtnSiguienteDesactivado();
                        }
                        else
                        {
                            BtnSiguienteActivado();
                        }
            }
            else
            {
                txt_calibracion.text = "Calibración  lista.  Presione  \"siguiente\"  para  salir.";
            }            
        }

        else if (estado == GameState.juego)
        {
            tiempo.SetActive(true);
            TiempoJuego();
            score.SetActive(true);
            Puntaje();
            VelJugador();
            jugador.SendMessage("UpdateState", "mov_auto");
            // Exactly one level runs per frame. The else below is reached only when level one,
            // level two and the final level all report finished.
            if (nivel_uno.GetComponent<FirstLevel>().NivelUnoTerminado() == false)
            { 
                nivel_uno.SendMessage("NivelUno");
            }
            else if (nivel_uno.GetComponent<FirstLevel>().NivelUnoTerminado() == true &&
                    nivel_dos.GetComponent<SecondLevel>().NivelDosTerminado() == false)
            {                
                nivel_dos.SendMessage("NivelDos");
            }
            else if (nivel_dos.GetComponent<SecondLevel>().NivelDosTerminado() == true &&
                    nivel_final.GetComponent<FinalLevel>().NivelFinalTerminado() == false)
            {
                nivel_final.SendMessage("NivelFinal");                
            }
            else
            {
                CambiarEstadoJuego("fin");
            }

            // Scrolling happens after the level logic, using the speed VelJugador computed earlier
            // in this frame.
            Avanzar();
        }
        else if (estado == GameState.fin)
        {
            TiempoJuego();
            // Runs on every frame in fin, so the port close and the stop request repeat each
            // frame.
            sensor.GetComponent<Sensor>().CloseSerialPort();
            lista_objetos.SendMessage("DetenerMovimientoObjetos");
            // The time is captured only on the first frame in fin, and tiempo_fin_guardado makes the
            // registration delay measure from that moment.
            if (tiempo_fin_guardado == false)
            {
                GuardarTiempo();
                tiempo_fin_guardado = true;
            }
            // Holds for the whole second that starts two seconds after the snapshot, so
            // AbrirRegistro is sent on every frame of it. For example, fin entered at 41.7 s gives
            // save_time 41, and the registration opens on frames from 43.0 to just under 44.0.
            if ((int)tiempo_juego - save_time == 2)
            {
                registro.SetActive(true);
                registro.SendMessage("AbrirRegistro");
            }
            if (register_completed == true)
            {
                portada_fin.SetActive(true);
                registro.SetActive(false);
                if (Input.GetKeyUp("space"))
                {
                    PantallaPrincipal();
                }
            }
        }            

    }

    public void RegisterIsCompleted(bool result)
    {
        register_completed = result;
    }

    #region OpcionesMenu
    public void InicarJuego()
    {   
        // The game starts only with the serial port open and a nonzero average voltage. A closed
        // port shows the connect warning, and a zero average shows the calibrate warning instead.
        if (sensor.GetComponent<Sensor>().SerialPortOpened())
        {
            if (sensor.GetComponent<Sensor>().GetAvgVoltaje() != 0)
            {
                CambiarEstadoJuego("juego");
                portada.SetActive(false);
                menu_options.SetActive(false);
                BtnCalibrarDesactivado();
                txt_warningarduino.enabled = false;
            }
            else
            {
                txt_warningarduino.text = "Calibre  el  dispositivo";
                txt_warningarduino.enabled = true;
            }
        }
        else
        {
            txt_warningarduino.text = "Conectar  Arduino";
            txt_warningarduino.enabled = true;
        }
    }

    public void IniciarTutorial()
    {
        CambiarEstadoJuego("tutorial");
        portada.SetActive(false);
        menu_options.SetActive(false);
        BtnCalibrarDesactivado();
        tutorial.SendMessage("InicializacionVarTutorial");
        tutorial.SendMessage("ActivarAreaTxtTutorial");        
        tutorial.SendMessage("ActivarButtonSiguiente");
        if (txt_warningarduino.enabled == true)
        {
            txt_warningarduino.enabled = false;
        }       
    }
    
    public void Registro()
    {
        CambiarEstadoJuego("historial");
        portada.SetActive(false);
        menu_options.SetActive(false);
        BtnCalibrarDesactivado();
        registro.SetActive(true);
        registro.SendMessage("AbrirHistorial");
        if (txt_warningarduino.enabled == true)
        {
            txt_warningarduino.enabled = false;
        }
    }

    public void Salir()
    {
        Application.Quit();
    }
    #endregion


    #region Calibracion
    public void Calibrar()
    {
        // Calibration needs only an open port. It asks the sensor for its initial calibration
        // values and starts at step 1 with the next button visible.
        if (sensor.GetComponent<Sensor>().SerialPortOpened())
        {
            CambiarEstadoJuego("calibracion");            
            portada.SetActive(false);
            menu_options.SetActive(false);
            txt_warningarduino.enabled = false;            
            area_txt_calibracion.SetActive(true);            
            BtnCalibrarDesactivado();
            BtnSiguienteActivado();
            sensor.SendMessage("ValoresInicialesCalibracion");

            fase = 1;
            
        }
        else
        {
            txt_warningarduino.text = "Conectar  Arduino";
            txt_warningarduino.enabled = true;
        }
    }

    public void BtnCalibrarActivado()
    {
        calibrar.SetActive(true);
    }

    public void BtnCalibrarDesactivado()
    {
        calibrar.SetActive(false);
    }

    public void BtnSiguienteActivado()
    {
        siguiente.SetActive(true);
    }

    public void BtnSiguienteDesactivado()
    {
        siguiente.SetActive(false);
    }

    public void BtnSiguientePresionado()
    {
        if (estado == GameState.calibracion)
        {
            // Phase 3 returns to the menu. TiempoJuego and GuardarTiempo are called after the state
            // changes to inicio so that the accumulated and the saved time reset to 0.
            if (fase == 3)
            {
                CambiarEstadoJuego("inicio");
                TiempoJuego();
                GuardarTiempo();
                area_txt_calibracion.SetActive(false);
                BtnSiguienteDesactivado();                
                portada.SetActive(true);
                menu_options.SetActive(true);
                area_txt_calibracion.SetActive(false);
                BtnCalibrarActivado();
                fase = 1;
            }
            else
            {
                fase++;
            }
        }
    }
    #endregion

    #region Metodos

    public void Avanzar()
    {
        // Each call shifts both textures' horizontal UV offset by vel_jugador. At voltage 0.8 and
        // 60 fps (deltaTime ≈ 0.0167), they move about 0.013 of their width per frame.
        fondo.uvRect = new Rect(fondo.uvRect.x + vel_jugador, 0, 1, 1);
        suelo.uvRect = new Rect(suelo.uvRect.x + vel_jugador, 0, 1, 1);
    }

    /// <summary>
    /// Speed is voltage × deltaTime, so the total scroll per second depends on voltage, not frame
    /// rate. Inicio sets it to 0, and other states leave it as it was.
    /// </summary>
    public void VelJugador()
    {
        if (estado == GameState.inicio)
        {
            vel_jugador = 0;
        }
        if (estado == GameState.juego)
        {
            volt_sensor = sensor.GetComponent<Sensor>().GetVoltaje();
            vel_jugador = volt_sensor * Time.deltaTime ;
        }
        if (estado == GameState.tutorial)
        {
            // Options 0 to 3 map to voltages 0, 0.15, 0.8 and 1.5; any other option keeps the
            // previous volt_sensor.
            if (tutorial.GetComponent<Tutorial>().ObtenerOpcionVelTutorial() == 0)
            {
                volt_sensor = 0;
            }
            if (tutorial.GetComponent<Tutorial>().ObtenerOpcionVelTutorial() == 1)
            {
                volt_sensor = 0.15f;
            }
            if (tutorial.GetComponent<Tutorial>().ObtenerOpcionVelTutorial() == 2)
            {
                volt_sensor = 0.8f; 
            }            
            if (tutorial.GetComponent<Tutorial>().ObtenerOpcionVelTutorial() == 3)
            {
                volt_sensor = 1.5f;
            }             
            vel_jugador = volt_sensor * Time.deltaTime ;
        }
    }


    /// <summary>
    /// In inicio the snapshot is 0. Otherwise the time is truncated, so 3.99 s is saved as 3.
    /// </summary>
    public void GuardarTiempo()
    {
        if (estado == GameState.inicio)
        {
            save_time = 0;
        }
        else
        {
            save_time = (int)tiempo_juego;
        }
    }

    public int ObtenerTiempoJuego()
    {
        return (int)tiempo_juego;
    }

    public int ObtenerTiempoGuardado()
    {
        return save_time;
    }

    public void PantallaPrincipal()
    {
        SceneManager.LoadScene("SampleScene");
    }

    public void TiempoJuego()
    {
        // The label is refreshed only in juego and tutorial, while fin and calibracion count
        // silently. In inicio or historial the timer restarts at 0.
        if (estado == GameState.juego || estado == GameState.tutorial || estado == GameState.fin || estado == GameState.calibracion)
        {
            tiempo_juego += Time.deltaTime;
            if (estado != GameState.fin && estado != GameState.calibracion)
            {
                txt_time_game.text = "Tiempo: " + tiempo_juego.ToString("f0");
            }

        }
        else
        {
            tiempo_juego = 0;
        }
    }

    /// <summary>
    /// Unknown strings and the null default leave the state unchanged. The names are distinct, so
    /// at most one branch matches.
    /// </summary>
    public void CambiarEstadoJuego(string state = null)
    {        
        if (state == "inicio")
        {
            estado = GameState.inicio;
        }
        if (state == "historial")
        {
            estado = GameState.historial;
        }
        if (state == "juego")
        {
            estado = GameState.juego;
        }
        if (state == "tutorial")
        {
            estado = GameState.tutorial;
        }
        if (state == "calibracion")
        {
            estado = GameState.calibracion;
        }
        if (state == "fin")
        {
            estado = GameState.fin;
        }      
    }

    public GameState ObtenerEstadoJuego()
    {
        return this.estado;
    }

    /// <summary>
    /// Refreshes the three score labels from the player's counters each juego frame.
    /// </summary>
    public void Puntaje()
    {
        txt_paredes.text = "Paredes: " + jugador.GetComponent<Player>().GetCantWalls();
        txt_monedas.text = "Monedas: " + jugador.GetComponent<Player>().GetCantMoneys();
        txt_breakpath.text = "Fisuras: " + jugador.GetComponent<Player>().GetCantFissures();
    }

    public float ObtenerVelocidad()
    {
        return vel_jugador;
    }

    public float ObtenerVoltaje()
    {
        return volt_sensor;
    }

    /// <summary>
    /// Explicit values 0 to 5. Because estado is public, its value can also be set in the
    /// Inspector.
    /// </summary>
    public enum GameState
    {
        inicio = 0,
        calibracion = 1,
        historial = 2,
        tutorial = 3,
        juego = 4,
        fin = 5
    }
}
#endregion
