/*
 * Handles player registration and score history stored in MySQL, keyed by the RUT typed in the
 * input field. SetRegister validates the RUT and asks QueryRegisteredUser whether a usuario row
 * exists. It then either saves only a historial row, or reveals the personal-data form, checks its
 * fields and saves both rows through RegisterMysql. QueryRecordUser fills five text columns with
 * the stored history. The connection_error flag keeps the form hidden after a failed lookup, and a
 * successful save is reported to the game object.
 */
using UnityEngine;
using UnityEngine.UI;
using MySql.Data.MySqlClient;

public class Register : MonoBehaviour
{
	public GameObject  historial_zone, datos_user, enviar, cerrar_historial, buscar, jugador, 
	game;

	public InputField user_names, user_lastnames, rut, old;
	public Dropdown sex;
	public Button btn_send, btn_close_record, btn_search;
	public Text txt_user_names, txt_user_lastnames, txt_rut, txt_old, txt_sex, txt_warning, 
	txt_title_record, txt_title_register, txt_fecha_registro, txt_hora_registro, 
	txt_total_paredes, txt_total_monedas, txt_total_fisuras;

	/// <summary>
	/// Set only by QueryRegisteredUser: true after a MySqlException, false after a lookup that ran.
	/// </summary>
	private bool connection_error = false;
	private string connectionString = "server=localhost;" +
	"user=root;database=game;port=3306;password=YOUR_DB_PASSWORD;";
	
	/// <summary>
	/// Every panel and title starts hidden; AbrirRegistro and AbrirHistorial show the parts each
	/// mode needs.
	/// </summary>
	void Awake()
	{
		datos_user.SetActive (false);
		historial_zone.SetActive (false);
		enviar.SetActive (false);
		cerrar_historial.SetActive (false);
		buscar.SetActive (false);
		txt_title_record.enabled = false;
		txt_title_register.enabled = false;
	}

	public void AbrirRegistro()
	{
		enviar.SetActive (true);
		txt_title_register.enabled = true;
	}
	
	public void AbrirHistorial()
	{
		txt_title_record.enabled = true;
		buscar.SetActive (true);
		cerrar_historial.SetActive (true);
		historial_zone.SetActive (false);
	}
	
	/// <summary>
	/// Besides hiding the history controls, it disables this object itself and clears the RUT input
	/// and the warning, so reopening starts empty.
	/// </summary>
	public void CerrarHistorial()
	{
		game.SendMessage("CambiarEstadoJuego", "inicio");
		gameObject.SetActive(false);
		txt_title_record.enabled = false;
		buscar.SetActive (false);
		cerrar_historial.SetActive (false);
		historial_zone.SetActive (false);
		txt_warning.text = "";
		rut.text = "";
		txt_rut.text = "Rut:";
	}
	/// <summary>
	/// Only the length is checked, and it must be more than 8 characters: "12345678" fails and
	/// "123456789" passes. On failure the label gets an asterisk, the warning tells an empty field
	/// from an invalid one, and the history zone is hidden.
	/// </summary>
	public bool ValidacionRut(){
		bool done = false;
		if (rut.text.Length > 8) {
			txt_rut.text = "Rut:";
			txt_warning.text = "";
			done = true;
		} else {
			txt_rut.text = "*Rut:";
			if(rut.text == ""){
				txt_warning.text = "*Debe  ingresar  un  rut.";	
			} else {
				txt_warning.text = "*Rut  no  valido.";
			}
			historial_zone.SetActive (false);
		}
		return done;
	}

	public void QueryRecordUser() 
	{
		bool validado = false;
		// validado is false here, so ValidacionRut runs on every call.
		if (!validado) 
		{
			validado = ValidacionRut ();
		}
		if (validado) 
		{
			string query = "SELECT FECHA_REGISTRO, HORA_REGISTRO, TOTAL_PAREDES, TOTAL_MONEDAS, TOTAL_FISURAS" +
				" FROM historial where RUT_USUARIO = @rut";
			MySqlConnection databaseConnection = new MySqlConnection (connectionString);
			MySqlCommand command = new MySqlCommand (query, databaseConnection);
			command.Parameters.AddWithValue ("@rut", rut.text);
			command.CommandTimeout = 60;
			// Each column is reset to its header before reading, so a new search replaces the
			// previous results instead of appending to them.
			txt_fecha_registro.text = "FECHA_REGISTRO" + "\n";
			txt_hora_registro.text = "HORA_REGISTRO" + "\n";
			txt_total_paredes.text = "TOTAL_PAREDES" + "\n";
			txt_total_monedas.text = "TOTAL_MONEDAS" + "\n";
			txt_total_fisuras.text = "TOTAL_FISURAS" + "\n";
			try 
			{
				databaseConnection.Open ();
				MySqlDataReader reader = command.ExecuteReader ();
				if (reader.HasRows) 
				{
					historial_zone.SetActive (true);
					while (reader.Read ()) 
					{
						string [] registro = new string[] {reader.GetString (0),reader.GetString (1),
							reader.GetString (2),reader.GetString (3), reader.GetString (4)};
						// Keeps the first 10 characters of the date text. A shorter text makes
						// Substring throw ArgumentOutOfRangeException, which the MySqlException
						// handler does not catch.
						txt_fecha_registro.text= txt_fecha_registro.text + registro[0].Substring(0,10) + "\n";
						txt_hora_registro.text= txt_hora_registro.text + registro[1] + "\n";
						txt_total_paredes.text= txt_total_paredes.text + registro[2] + "\n";
						txt_total_monedas.text= txt_total_monedas.text + registro[3] + "\n";
						txt_total_fisuras.text= txt_total_fisuras.text + registro[4] + "\n";
					}
					txt_warning.text = "";
				} 
				else 
				{
					historial_zone.SetActive (false);
					txt_warning.text = "*No  se  encontraron  datos  del  rut.";
				}
			} 
			catch(MySqlException) 
			{
				// A MySQL failure hides the history zone and replaces the warning.
				historial_zone.SetActive (false);
				txt_warning.text = "*No  se  puede  conectar  al  host  " +
					"de  MySql  especificado.  Revisar  conexion.";
			}
			finally
			{
				// Closing the connection closes its reader too, on every path.
				databaseConnection.Close ();
			}
		}
	}

	/// <summary>
	/// The RUT is validated before any query. The usuario lookup then chooses between saving only a
	/// history row (mode "1") and the full registration (mode "2").
	/// </summary>
	public void SetRegister() 
	{
		bool registrado = false, validado = false;
		if(!validado)
		{
			validado = ValidacionRut ();
			if(validado)
			{
				registrado = QueryRegisteredUser();		
			}
		}
		if(validado)
		{
			if(registrado) 
			{
				// For a known user only a historial row is added; the message is written after the
				// call returns.
				RegisterMysql ("1");	
				txt_warning.text = "*Usuario  ya  habia  sido  registrado." +
					" Puntuacion  guardada.";
			} 
			else 
			{ 
				// After a failed lookup nothing more happens, and the connection warning stays
				// visible.
				if(!connection_error)
				{	
					datos_user.SetActive (true);
					if (user_names.text != "") {
						txt_user_names.text = "Nombres:";	
					} else {
						txt_user_names.text = "*Nombres:";	
					}
					if (user_lastnames.text != "") {
						txt_user_lastnames.text = "Apellidos:";	
					} else {
						txt_user_lastnames.text = "*Apellidos:";	
					}
					if (old.text != "") {
						txt_old.text = "Edad:";
					} else {
						txt_old.text = "*Edad:";
					}
					if(sex.options [sex.value].text != "...") {
						txt_sex.text = "Sexo:";
					} else {
						txt_sex.text = "*Sexo:";
					}
					// The RUT already passed, so rerunning ValidacionRut clears the warning and
					// the field messages below start from empty text. Its result is then
					// overwritten by the field checks.
					validado = ValidacionRut ();
					if (user_names.text == "" || user_lastnames.text == "" || old.text == "") {
						if(txt_warning.text.Length != 0) {
							txt_warning.text = txt_warning.text + "\n*Campo/s  obligatorio/s.";
						}
						else {
							txt_warning.text =  "*Campo/s  obligatorio/s.";
						}
						validado = false;
					}
					else {
						txt_warning.text = "";
						validado = true;
					}
					// "..." is the placeholder option; choosing it blocks the save even when all
					// text fields are filled.
					if (sex.options[sex.value].text == "...") {
						txt_warning.text =txt_warning.text + '\n' + "*Debe  seleccionar  un  sexo.";
						validado = false;
					}
					if (validado == true) {
						RegisterMysql ("2");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true when a usuario row has this RUT, and otherwise reveals the data form. A
	/// MySqlException sets connection_error and returns false, which lets SetRegister tell a failed
	/// lookup from a new user.
	/// </summary>
	public bool QueryRegisteredUser()
	{
		bool registrado = false;
		string query = "SELECT RUT from usuario WHERE RUT = @rut";
		MySqlConnection databaseConnection = new MySqlConnection (connectionString);
		MySqlCommand command = new MySqlCommand (query, databaseConnection);
		command.Parameters.AddWithValue ("@rut", rut.text);
		command.CommandTimeout = 60;
		try 
		{
			databaseConnection.Open();
			MySqlDataReader reader = command.ExecuteReader();
			if (!reader.HasRows) 
			{
				datos_user.SetActive (true);
			}
			else
			{
				registrado = true;	
			}
			reader.Close ();
			connection_error = false;
		} 
		catch(MySqlException) 
		{
			connection_error = true;
			txt_warning.text = "*No  se  puede  conectar  al  host  de  " +
				"MySql  especificado.  Revisar  conexion.";
		}
		finally
		{
			databaseConnection.Close ();
		}
		return registrado;
	}
	
	/// <summary>
	/// Mode "1" inserts one historial row. Any other value inserts the usuario row and then the
	/// historial row on the same connection. The counters are read from the Player component at
	/// call time.
	/// </summary>
	public void RegisterMysql(string ingresos) 
	{
		string user_query = "INSERT INTO usuario(RUT, NOMBRES, APELLIDOS, EDAD, SEXO) VALUES" +
			"(@rut, @nombres, @apellidos, @edad, @sexo)";
		string record_query = "INSERT INTO historial(TOTAL_PAREDES, TOTAL_MONEDAS, TOTAL_FISURAS, FECHA_REGISTRO, RUT_USUARIO, HORA_REGISTRO)" +
			" VALUES(@paredes, @monedas, @fisuras, @fecha, @rut, @hora)";
		string total_paredes = jugador.GetComponent<Player>().GetCantWalls().ToString();
		string total_monedas = jugador.GetComponent<Player>().GetCantMoneys().ToString();
		string total_fisuras = jugador.GetComponent<Player>().GetCantFissures().ToString();
		// Date and time come from one reading of the clock, so they always belong together.
		System.DateTime ahora = System.DateTime.Now;
		string fecha = ahora.ToString("yyyy-MM-dd");
		string hora = ahora.ToString("HH:mm:ss");
		MySqlConnection databaseConnection = new MySqlConnection (connectionString);
		try 
		{
			databaseConnection.Open();
			if(ingresos == "1") 
			{
				MySqlCommand command3 = new MySqlCommand(record_query, databaseConnection);
				AgregarParametrosHistorial(command3, total_paredes, total_monedas, total_fisuras, fecha, hora);
				command3.CommandTimeout = 60;
				command3.ExecuteReader ();
			}
			else 
			{
				MySqlCommand   command1 = new MySqlCommand (user_query, databaseConnection);
				command1.Parameters.AddWithValue ("@rut", rut.text);
				command1.Parameters.AddWithValue ("@nombres", user_names.text);
				command1.Parameters.AddWithValue ("@apellidos", user_lastnames.text);
				command1.Parameters.AddWithValue ("@edad", old.text);
				command1.Parameters.AddWithValue ("@sexo", sex.options [sex.value].text);
				command1.CommandTimeout = 60;
				// The reader is closed before the next command because a MySQL connection allows
				// only one open reader at a time.
				MySqlDataReader reader1 = command1.ExecuteReader ();
				reader1.Close ();
				MySqlCommand command4 = new MySqlCommand (record_query, databaseConnection);
				AgregarParametrosHistorial(command4, total_paredes, total_monedas, total_fisuras, fecha, hora);
				command4.ExecuteReader ();
			}
			// Reached only when every insert ran without a MySqlException.
			game.SendMessage("RegisterIsCompleted", true);
		}
		catch(MySqlException) 
		{
			txt_warning.text = "*No  se  puede  conectar  al  host  de  " +
				"MySql  especificado.  Revisar  conexion.";
		}
		finally
		{
			databaseConnection.Close ();
		}
	}

	/// <summary>
	/// Binds the six historial values, with the RUT taken from the input field, so both modes write
	/// history rows the same way.
	/// </summary>
	private void AgregarParametrosHistorial(MySqlCommand command, string total_paredes, string total_monedas,
		string total_fisuras, string fecha, string hora)
	{
		command.Parameters.AddWithValue ("@paredes", total_paredes);
		command.Parameters.AddWithValue ("@monedas", total_monedas);
		command.Parameters.AddWithValue ("@fisuras", total_fisuras);
		command.Parameters.AddWithValue ("@fecha", fecha);
		command.Parameters.AddWithValue ("@rut", rut.text);
		command.Parameters.AddWithValue ("@hora", hora);
	}
}
