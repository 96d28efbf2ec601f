/*
 * Tests the register and history screens end to end through World and a MySQL database. Each test
 * starts the world and clears the test rut's rows, then types, clicks and steps frames as a player
 * would, and checks on-screen texts and stored rows. The two tests that write rows clear the rut
 * again in finally, so a failing assertion leaves nothing behind. Tests that play use an Arduino
 * made with 0.3f, hand it to World.LoseGame and dispose it at the end through using.
 */
using System;
using MySql.Data.MySqlClient;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DatabaseTests
{
    const string Rut = "11222333-4";

    /// <summary>
    /// Option 2 of sex is Femenino, which the first test reads back from usuario.SEXO.
    /// </summary>
    static void FillForm()
    {
        World.Type("user_names", "Ana María");
        World.Type("user_lastnames", "Pérez Soto");
        World.Type("old", "30");
        World.Get<Dropdown>("sex").value = 2;
    }

    [Fact]
    public void RegisteringSavesANewPlayerOnceAndEveryScore()
    {
        using var arduino = new Arduino(0.3f);
        World.Start();
        World.DeleteRut(Rut);
        try
        {
            // Losing first leaves a finished game whose score the form then saves.
            World.LoseGame(arduino);
            World.Type("rut", Rut);
            // With a rut not yet saved, the first send only opens the personal-data form; the
            // second send, after FillForm, saves.
            World.Click("btn_send");
            FillForm();
            World.Click("btn_send");
            World.Frames(0.1f);
            Assert.True(World.Shown("portada_fin"));
            Assert.False(World.Shown("btn_send"));
            Assert.Equal("Femenino", World.Query("SELECT SEXO FROM usuario WHERE RUT = @rut", Rut));
            Assert.Equal(30, Convert.ToInt32(World.Query("SELECT EDAD FROM usuario WHERE RUT = @rut", Rut)));
            // TOTAL_MONEDAS must match the coins the player collected in the lost game.
            Assert.Equal(World.Get<Player>("jugador").GetCantMoneys(),
                Convert.ToInt32(World.Query("SELECT TOTAL_MONEDAS FROM historial WHERE RUT_USUARIO = @rut", Rut)));
            Assert.Equal(DateTime.Today, World.Query("SELECT FECHA_REGISTRO FROM historial WHERE RUT_USUARIO = @rut", Rut));

            // Pressing space on the end screen returns to the menu, where a second game is played
            // with the same rut.
            Engine.KeyUp("space");
            World.Frames(0.1f);
            Assert.True(World.Shown("btn_start"));
            World.LoseGame(arduino);
            World.Type("rut", Rut);
            // Because the rut is already saved, one send stores the score without showing the
            // form.
            World.Click("btn_send");
            World.Frames(0.1f);
            Assert.False(World.Shown("user_names"));
            Assert.True(World.Shown("portada_fin"));
            Assert.Equal("*Usuario  ya  habia  sido  registrado. Puntuacion  guardada.", World.Text("txt_warning"));
            // One user row and two history rows: the user is saved once, and each game's score is
            // saved every time.
            Assert.Equal(1L, World.Query("SELECT COUNT(*) FROM usuario WHERE RUT = @rut", Rut));
            Assert.Equal(2L, World.Query("SELECT COUNT(*) FROM historial WHERE RUT_USUARIO = @rut", Rut));
        }
        finally
        {
            World.DeleteRut(Rut);
        }
    }

    [Fact]
    public void TheFormNamesWhatIsMissing()
    {
        using var arduino = new Arduino(0.3f);
        World.Start();
        World.DeleteRut(Rut);
        World.LoseGame(arduino);
        World.Click("btn_send");
        // Validation order is an empty rut, then a malformed rut, then the missing personal
        // fields, and each check marks its label with an asterisk.
        Assert.Equal("*Rut:", World.Text("txt_rut"));
        Assert.Equal("*Debe  ingresar  un  rut.", World.Text("txt_warning"));
        World.Type("rut", "12345678");
        World.Click("btn_send");
        Assert.Equal("*Rut  no  valido.", World.Text("txt_warning"));
        World.Type("rut", Rut);
        World.Click("btn_send");
        Assert.True(World.Shown("user_names"));
        Assert.Equal("Rut:", World.Text("txt_rut"));
        foreach (var (label, text) in new[] { ("txt_user_names", "*Nombres:"), ("txt_user_lastnames", "*Apellidos:"), ("txt_old", "*Edad:"), ("txt_sex", "*Sexo:") })
            Assert.Equal(text, World.Text(label));
        Assert.Equal("*Campo/s  obligatorio/s.\n*Debe  seleccionar  un  sexo.", World.Text("txt_warning"));
        FillForm();
        // Only sex is left unset, so the names label loses its asterisk, the sex label keeps it,
        // and nothing is saved.
        World.Get<Dropdown>("sex").value = 0;
        World.Click("btn_send");
        Assert.Equal("Nombres:", World.Text("txt_user_names"));
        Assert.Equal("*Sexo:", World.Text("txt_sex"));
        Assert.EndsWith("*Debe  seleccionar  un  sexo.", World.Text("txt_warning"));
        Assert.Equal(0L, World.Query("SELECT COUNT(*) FROM usuario WHERE RUT = @rut", Rut));
    }

    [Fact]
    public void HistoryListsTheSessionsOfASavedRut()
    {
        World.Start();
        World.DeleteRut(Rut);
        try
        {
            using (var connection = World.Database())
                foreach (var (walls, coins, date, time) in new[] { (3, 5, "2026-01-05", "10:20:30"), (1, 0, "2026-02-07", "08:00:00") })
                {
                    // The VALUES are positional: walls, coins, 2 fissures, date, rut and time,
                    // matching the TOTAL_PAREDES, TOTAL_MONEDAS and TOTAL_FISURAS texts checked
                    // below.
                    var insert = new MySqlCommand("INSERT INTO historial VALUES(@walls, @coins, 2, @date, @rut, @time)", connection);
                    insert.Parameters.AddWithValue("@walls", walls);
                    insert.Parameters.AddWithValue("@coins", coins);
                    insert.Parameters.AddWithValue("@date", date);
                    insert.Parameters.AddWithValue("@rut", Rut);
                    insert.Parameters.AddWithValue("@time", time);
                    insert.ExecuteNonQuery();
                }
            World.Click("btn_register");
            World.Frames(0.1f);
            World.Type("rut", Rut);
            // More searches than the connection pool holds: each one gives its connection back.
            for (int search = 0; search < 101; search++)
                World.Click("btn_search");
            Assert.True(World.Shown("txt_hora_registro"));
            // Each column text is its header followed by one line per row, and every line ends in
            // a newline.
            Assert.Equal("HORA_REGISTRO\n10:20:30\n08:00:00\n", World.Text("txt_hora_registro"));
            Assert.Equal("TOTAL_PAREDES\n3\n1\n", World.Text("txt_total_paredes"));
            Assert.Equal("TOTAL_MONEDAS\n5\n0\n", World.Text("txt_total_monedas"));
            Assert.Equal("TOTAL_FISURAS\n2\n2\n", World.Text("txt_total_fisuras"));
            // Dates are only counted: a header plus two rows gives three newlines, so Split yields
            // 4 parts, and 4 - 1 = 3.
            Assert.Equal(3, World.Text("txt_fecha_registro").Split('\n').Length - 1);

            World.Type("rut", "99999999-9");
            World.Click("btn_search");
            Assert.False(World.Shown("historial_zone"));
            Assert.Equal("*No  se  encontraron  datos  del  rut.", World.Text("txt_warning"));
            World.Click("btn_close_record");
            World.Frames(0.1f);
            Assert.True(World.Shown("btn_start"));
            Assert.False(World.Shown("rut"));
        }
        finally
        {
            World.DeleteRut(Rut);
        }
    }
}
