/*
 * Drives the main menu through World, which loads the real scene and steps it frame by frame. It
 * checks what a player sees: the menu buttons, the warning when no device is present, and a full
 * tutorial run that ends back at the menu.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuShowsItsButtonsAndExitQuits()
    {
        World.Start();
        foreach (var name in new[] { "portada", "btn_start", "btn_register", "btn_exit", "btn_tutorial", "btn_calibrate" })
            Assert.True(World.Shown(name), name);
        Assert.False(World.Shown("txt_warningarduino"));
        World.Click("btn_exit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void WithoutTheArduinoStartAndCalibrateAskToConnectIt()
    {
        // Removes any file named COM6 from the working folder, where the game opens its port, so
        // start and calibrate both find no device.
        File.Delete("COM6");
        World.Start();
        World.ClickWarns("btn_start", "Conectar  Arduino");
        World.ClickWarns("btn_calibrate", "Conectar  Arduino");
    }

    [Fact]
    public void TutorialShowsEveryStageAndReturnsToTheMenu()
    {
        World.Start();
        var car = World.Get<Animator>("jugador");
        var tutorial = World.Get<Tutorial>("tutorial");
        var list = World.Get<ListObject>("lista_objetos");
        bool crashed = false, fell = false;
        string last = "";
        World.Click("btn_tutorial");
        // On each game frame this records whether the car has reached each crash state and presses
        // btn_siguiente whenever it shows, keeping the last tutorial text seen. It stops once
        // portada is back and fails after 300 s of game time.
        World.Until(() =>
        {
            crashed |= car.state == "muerte_jugador" && tutorial.ObtenerOpcionVelTutorial() == 0 && list.ObtenerTotalParedes() == 1;
            fell |= car.state == "muerte_caida" && GameObject.FindGameObjectWithTag("Hole") != null;
            if (World.Shown("btn_siguiente"))
            {
                last = World.Text("txt_tutorial");
                World.Click("btn_siguiente");
            }
            return World.Shown("portada");
        }, 300);
        Assert.True(crashed, "the car crashes into the wall at stage 13 and stops");
        Assert.True(fell, "the car falls into the hole at stage 21");
        Assert.StartsWith("Hasta  aquí  llega  el  tutorial.", last);
        Assert.Equal(Game.GameState.inicio, World.Game.ObtenerEstadoJuego());
        Assert.True(World.Shown("btn_start"));
    }
}
