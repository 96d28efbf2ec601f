/*
 * Loads the scene, then calls single game methods directly and checks each returned number against
 * fixed cases.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Theory]
    [InlineData(5.0f, 9)]
    [InlineData(4.0f, 8)]
    [InlineData(3.0f, 7)]
    [InlineData(2.0f, 6)]
    [InlineData(1.0f, 5)]
    [InlineData(0.5f, 0)]
    [InlineData(5.5f, 0)]
    public void PlayerJumpSpeedFollowsTheVoltageBand(float volts, float speed)
    {
        World.Start();
        var player = World.Get<Player>("jugador");
        // Writes the private volt_recibido field by reflection so Salto sees an exact voltage
        // without a device; per the cases, 1.0 to 5.0 V give a jump speed of volts plus 4 (3.0
        // gives 7), while 0.5 and 5.5 give 0.
        typeof(Player).GetField("volt_recibido", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(player, volts);
        player.Salto();
        Assert.Equal(speed, World.Get<Rigidbody2D>("jugador").velocity.y);
    }

    [Fact]
    public void TutorialSpeedOptionsGiveFixedVoltages()
    {
        World.Start();
        var tutorial = World.Get<Tutorial>("tutorial");
        World.Game.CambiarEstadoJuego("tutorial");
        foreach (var (option, volts) in new[] { (0, 0f), (1, 0.15f), (2, 0.8f), (3, 1.5f) })
        {
            tutorial.CambiarOpcionVelTutorial(option);
            World.Game.VelJugador();
            Assert.Equal(volts, World.Game.ObtenerVoltaje());
            // Speed is the option's fixed voltage times the frame's deltaTime, so option 0 gives
            // zero speed.
            Assert.Equal(volts * Time.deltaTime, World.Game.ObtenerVelocidad());
        }
    }

    [Fact]
    public void ListObjectAdvancesItsStageOnlyWhilePlaying()
    {
        World.Start();
        var list = World.Get<ListObject>("lista_objetos");
        list.AñadirObjetos("m");
        Assert.Equal(1, list.ObtenerTotalMonedas());
        Assert.Equal(1, list.CambioEtapa());
        World.Game.CambiarEstadoJuego("juego");
        list.AñadirObjetos("p");
        Assert.Equal(1, list.ObtenerTotalParedes());
        Assert.Equal(2, list.CambioEtapa());
    }
}
