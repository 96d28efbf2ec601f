using UnityEngine;
using System;
using System.IO.Ports;

/// <summary>
/// Reads muscle voltage from the serial port each frame: during calibration it averages readings
/// into a threshold, and during play it reports readings above that threshold.
/// </summary>
public class Sensor : MonoBehaviour
{
    // A read gives up after 100 ms without a line, so a sensor that stops sending can't freeze the
    // frame; the failed read is caught like any other.
    SerialPort puerto_serial = new SerialPort("COM6", 9600) { ReadTimeout = 100 };
    private float voltaje;
    public GameObject game;
    private bool puerto_abierto = false;
    private int i = 0;
    private float sum_voltaje = 0, avg_voltaje = 0;


    void Update()
    {
        // Opening is retried every frame until it succeeds; an IOException leaves puerto_abierto
        // false so the next frame tries again.
        if (!puerto_abierto)
        {
            try
            {
                puerto_serial.Open();
                puerto_abierto = true;
            }
            catch (System.IO.IOException)
            {

            }

        }
        else
        {
            if (game.GetComponent<Game>().ObtenerEstadoJuego() == Game.GameState.juego && puerto_serial.IsOpen) // JUGANDO JUEGO
            {
                try
                {
                    float vol; // VARIABLE AUXILIAR
                    // ReadLine waits for a full line, at most the port's read timeout; invariant
                    // culture makes "1.5" parse the same on any system locale.
                    vol = float.Parse(puerto_serial.ReadLine(), System.Globalization.CultureInfo.InvariantCulture.NumberFormat); // LECTURA DEL VALOR ENVIADO POR EL SENSOR (ARDUINO)

                    // Readings at or below the calibrated average count as rest, so only a
                    // contraction above it moves the vehicle.
                    if (vol <= avg_voltaje) // LE DA 0 HASTA QUE NO SUPERE EL UMBRAL CALCULADO POR CALIBRACIÓN
                    {
                        voltaje = 0f;
                    }
                    else
                    {
                        voltaje = vol;
                    }
                }
                catch (Exception)
                {

                }
            }
            if (game.GetComponent<Game>().ObtenerEstadoJuego() == Game.GameState.calibracion && puerto_serial.IsOpen) // JUGANDO CALIBRACION
            {
                try
                {
                    string line = puerto_serial.ReadLine(); // LECTURA DEL VALOR ENVIADO POR EL SENSOR (ARDUINO)
                    voltaje = float.Parse(line, System.Globalization.CultureInfo.InvariantCulture.NumberFormat); // CONVERSIÓN DEL VALOR A TIPO FLOAT

                    // Samples are summed only during the first 5 seconds of saved time; after that
                    // the average is computed once.
                    if (game.GetComponent<Game>().ObtenerTiempoGuardado() < 5) // TIEMPO DE LA CALIBRACIÓN (5 SEGUNDOS) 
                    {
                        sum_voltaje += voltaje;
                        i++;
                    }
                    else // MÁXIMO VOLTAJE ES IGUAL AL PROMEDIO OBTENIDO
                    {
                        // avg_voltaje of 0 marks "not yet computed", so the division runs only
                        // once per calibration; if the resting average itself comes out as 0, it
                        // is recomputed on each later reading. Without any sample it stays 0, so
                        // the game asks for a new calibration.
                        if (avg_voltaje == 0 && i > 0)
                        {
                            // Example: readings 0.2, 0.3 and 0.4 give sum 0.9 and i 3, so the
                            // threshold is 0.3.
                            avg_voltaje = sum_voltaje / i;
                        }
                    }
                }
                catch (Exception)
                {
                    // A failed read or parse throws before its sample is added, so i counts only
                    // the samples in sum_voltaje and nothing is undone.
                }
            }
        }
    }

    public float GetVoltaje()
    {
        return voltaje;
    }

    public void CloseSerialPort()
    {
        puerto_serial.Close();
    }

    /// <summary>
    /// Returns whether the port has been opened; closing it does not reset this.
    /// </summary>
    public bool SerialPortOpened()
    {
        return puerto_abierto;
    }

    /// <summary>
    /// Must be called before each calibration, because a nonzero avg_voltaje would stop a new
    /// average from being computed.
    /// </summary>
    public void ValoresInicialesCalibracion()
    {
        i = 0;
        sum_voltaje = 0;
        avg_voltaje = 0;
    }

    public float GetAvgVoltaje()
    {
        return avg_voltaje;
    }
}
