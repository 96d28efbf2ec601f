// Test helpers: the real scene from app/ driven frame by frame, the Arduino stand-in and the database.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using MySql.Data.MySqlClient;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class World
{
    /// <summary>
    /// One frame of game time; Frames and Until advance by this step, so their seconds count game
    /// time, not real time.
    /// </summary>
    public const float Dt = 1f / 60;

    public static void Start()
    {
        // Each test starts from a reset engine and a fresh load of the scene, then steps two
        // frames before the test looks anything up.
        Engine.Reset();
        SceneManager.RegisterScene("SampleScene", SampleScene.Build);
        SceneManager.LoadScene("SampleScene");
        Engine.Step(Dt);
        Engine.Step(Dt);
    }

    public static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();

    public static Game Game => Get<Game>("game");

    public static string Text(string name) => Get<Text>(name).text;

    public static bool Shown(string name)
    {
        var o = Engine.Find(name);
        // An object counts as shown only if it exists, is active in the hierarchy, and its first
        // Behaviour, if it has one, is enabled; a disabled Text or Button fails even on an active
        // object.
        return o != null && o.activeInHierarchy && (o.GetComponent<Behaviour>()?.enabled ?? true);
    }

    public static void Click(string button)
    {
        Assert.True(Shown(button), button + " is not on screen");
        Get<Button>(button).onClick.Invoke();
    }

    public static void Type(string field, string text)
    {
        Assert.True(Shown(field), field + " is not on screen");
        Get<InputField>(field).text = text;
    }

    public static void Frames(float seconds)
    {
        // The loop compares an accumulated float against seconds, so Frames(1f) steps about 60
        // frames, and rounding can change the count by one.
        for (float t = 0; t < seconds; t += Dt) Engine.Step(Dt);
    }

    public static void Until(Func<bool> done, float seconds)
    {
        // done is checked before each step, so a condition already true steps nothing; the
        // assertion fails once the given seconds of game time pass without it.
        for (float t = 0; !done(); t += Dt)
        {
            Assert.True(t < seconds, "not reached in " + seconds + " s of game time");
            Engine.Step(Dt);
        }
    }

    public static void WaitForPort() => Until(() => Get<Sensor>("sensor").SerialPortOpened(), 2);

    /// <summary>Clicks a menu button that must only warn: the warning shows and the game stays at the menu.</summary>
    public static void ClickWarns(string button, string warning)
    {
        Click(button);
        Frames(0.1f);
        Assert.True(Shown("txt_warningarduino"));
        Assert.Equal(warning, Text("txt_warningarduino"));
        // Inside World the name Game means the property, so global:: is needed to reach the game's
        // own type and its GameState enum.
        Assert.Equal(global::Game.GameState.inicio, Game.ObtenerEstadoJuego());
    }

    /// <summary>Calibrates at the stand-in's voltage, as a player does, back to the menu.</summary>
    public static void Calibrate()
    {
        WaitForPort();
        Click("btn_calibrate");
        Frames(0.1f);
        Click("btn_siguiente");
        Frames(0.1f);
        // After the second click btn_siguiente stays hidden while readings are taken, as
        // SensorTests checks; up to 8 s of game time are allowed for it to return.
        Until(() => Shown("btn_siguiente"), 8);
        Click("btn_siguiente");
        Frames(0.1f);
        Click("btn_siguiente");
        Frames(0.1f);
    }

    /// <summary>Calibrates at 0.3 V, plays at 0.45 V and crashes into the first wall: the registration screen opens.</summary>
    public static void LoseGame(Arduino arduino)
    {
        arduino.Send(0.3f);
        Calibrate();
        arduino.Send(0.45f);
        Click("btn_start");
        Until(() => Shown("btn_send"), 30);
    }

    public static MySqlConnection Database()
    {
        var field = typeof(Register).GetField("connectionString", BindingFlags.NonPublic | BindingFlags.Instance);
        // Reads the private connectionString of the Register component on registro by reflection
        // and opens a connection with it; the caller owns the connection and must dispose it.
        var connection = new MySqlConnection((string)field.GetValue(Get<Register>("registro")));
        connection.Open();
        return connection;
    }

    public static object Query(string sql, string rut)
    {
        using var connection = Database();
        using var command = new MySqlCommand(sql, connection);
        command.Parameters.AddWithValue("@rut", rut);
        // The RUT is bound as the @rut parameter; ExecuteScalar returns the first column of the
        // first row, or null when there is none.
        return command.ExecuteScalar();
    }

    public static void DeleteRut(string rut)
    {
        Query("DELETE FROM historial WHERE RUT_USUARIO = @rut", rut);
        Query("DELETE FROM usuario WHERE RUT = @rut", rut);
    }
}

/// <summary>stubs/arduino.py, started in the test's working folder, where the game opens COM6.</summary>
sealed class Arduino : IDisposable
{
    readonly Process process;

    public Arduino(float volts)
    {
        // Walks up from the test binaries' folder, one parent at a time, until a folder holds
        // stubs/arduino.py.
        string folder = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(folder, "stubs", "arduino.py"))) folder = Path.GetDirectoryName(folder);
        var start = new ProcessStartInfo("python3", Path.Combine(folder, "stubs", "arduino.py") + " " + Format(volts))
        { RedirectStandardInput = true, RedirectStandardOutput = true };
        process = Process.Start(start);
        process.StandardOutput.ReadLine();
    }

    /// <summary>
    /// Invariant culture keeps the decimal point, so 0.45 is written as 0.45 and not 0,45, whatever
    /// the machine's locale.
    /// </summary>
    static string Format(float volts) => volts.ToString(CultureInfo.InvariantCulture);

    public void Send(float volts)
    {
        process.StandardInput.WriteLine(Format(volts));
        process.StandardOutput.ReadLine();
        Thread.Sleep(50);
    }

    /// <summary>Sends the stand-in's process a signal: STOP silences the sensor, CONT brings it back.</summary>
    public void Signal(string name) => Process.Start("kill", "-" + name + " " + process.Id).WaitForExit();

    public void Dispose()
    {
        process.StandardInput.Close();
        process.WaitForExit(5000);
    }
}
