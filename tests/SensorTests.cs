using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class SensorTests
{
    [Fact]
    public void EachCalibrationTakesTheMeanOfItsRestingReadings()
    {
        using var arduino = new Arduino(0.3f);
        World.Start();
        World.WaitForPort();
        World.Click("btn_calibrate");
        World.Frames(0.1f);
        Assert.StartsWith("Coloque  el  antebrazo", World.Text("txt_calibracion"));
        World.Click("btn_siguiente");
        World.Frames(1f);
        // The sensor goes silent for half a second of frames: they go on, and add no samples.
        arduino.Signal("STOP");
        // The frames run on another task so a hang can be caught: if they are not done in 10 s of
        // real time, ran is false, yet CONT is still sent and the task joined so it cannot outlive
        // the test.
        var silent = Task.Run(() => World.Frames(0.5f));
        bool ran = silent.Wait(10000);
        arduino.Signal("CONT");
        silent.Wait();
        Assert.True(ran, "the frames froze while the sensor was silent");
        World.Frames(3f);
        Assert.StartsWith("Mantenga  la  posición", World.Text("txt_calibracion"));
        Assert.False(World.Shown("btn_siguiente"));
        World.Until(() => World.Shown("btn_siguiente"), 3);
        World.Click("btn_siguiente");
        World.Frames(0.1f);
        Assert.StartsWith("Calibración  lista.", World.Text("txt_calibracion"));
        World.Click("btn_siguiente");
        World.Frames(0.1f);
        Assert.True(World.Shown("btn_start"));
        Assert.Equal(0.3f, World.Get<Sensor>("sensor").GetAvgVoltaje(), 0.001f);
        // Recalibrating at 0.5 V replaces the 0.3 V mean, which shows that each calibration
        // averages only its own readings.
        arduino.Send(0.5f);
        World.Calibrate();
        Assert.Equal(0.5f, World.Get<Sensor>("sensor").GetAvgVoltaje(), 0.001f);
    }

    [Fact]
    public void StartBeforeCalibrationAsksForIt()
    {
        using var arduino = new Arduino(0.3f);
        World.Start();
        World.WaitForPort();
        World.ClickWarns("btn_start", "Calibre  el  dispositivo");
    }

    [Fact]
    public void OverHalfAVoltTheThreeLevelsRunToTheRegistration()
    {
        using var arduino = new Arduino(0.3f);
        World.Start();
        World.Calibrate();
        arduino.Send(1.5f);
        World.Click("btn_start");
        World.Frames(2.5f);
        Assert.Equal(0, World.Get<ListObject>("lista_objetos").ObtenerTotalMonedas());
        // Up to 180 s of game time are allowed for the three levels to finish and btn_send to
        // appear; the counters on screen must then match the player's totals.
        World.Until(() => World.Shown("btn_send"), 180);
        Assert.True(World.Get<FinalLevel>("nivel_final").NivelFinalTerminado());
        Assert.Equal(Game.GameState.fin, World.Game.ObtenerEstadoJuego());
        var player = World.Get<Player>("jugador");
        Assert.True(player.GetCantWalls() > 0 && player.GetCantMoneys() > 0 && player.GetCantFissures() > 0);
        Assert.Equal("Paredes: " + player.GetCantWalls(), World.Text("txt_paredes"));
        Assert.Equal("Monedas: " + player.GetCantMoneys(), World.Text("txt_monedas"));
        Assert.Equal("Fisuras: " + player.GetCantFissures(), World.Text("txt_breakpath"));
    }

    [Fact]
    public void AtLowVoltageTheFirstWallEndsTheGame()
    {
        using var arduino = new Arduino(0.3f);
        World.Start();
        // LoseGame plays at 0.45 V after calibrating at 0.3 V; the car dies at the first wall
        // without passing it, and that wall ends with zero horizontal velocity.
        World.LoseGame(arduino);
        Assert.Equal("muerte_jugador", World.Get<Animator>("jugador").state);
        Assert.Equal(Game.GameState.fin, World.Game.ObtenerEstadoJuego());
        Assert.Equal(0, World.Get<Player>("jugador").GetCantWalls());
        Assert.Equal(0, World.Get<ListObject>("lista_objetos").ObtenerUltimaPared().GetComponent<Rigidbody2D>().velocity.x);
    }
}
