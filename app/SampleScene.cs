// The start's scene: builds what Unity's scene file "SampleScene" holds for the game's scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code what a scene file would hold: each node is made and recorded by name, then
/// behaviours' public fields are filled from those names and buttons are wired to handlers. Nodes
/// under game share its active state, while the level, generator, player and physics objects are
/// roots of their own.
/// </summary>
public static class SampleScene
{
    /// <summary>
    /// Name to object for the current build. Node overwrites an entry, so names must be unique
    /// across the scene for the field fill and Click to reach the right object.
    /// </summary>
    static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

    /// <summary>
    /// Runs as the builder of SampleScene each time the scene loads. The engine wakes behaviours
    /// only after it returns, so every field below is set before any Awake runs.
    /// </summary>
    public static void Build()
    {
        // Cleared first because a reload runs Build again, and stale entries would point at
        // destroyed objects.
        objects.Clear();
        var game = Node("game", null);
        game.tag = "Game";
        var g = game.AddComponent<Game>();
        foreach (var n in new[] { "fondo", "suelo", "portada", "portada_fin" }) Ui<RawImage>(n, game);
        var menu = Node("menu_options", game);
        foreach (var n in new[] { "btn_start", "btn_register", "btn_exit", "btn_tutorial" }) Ui<Button>(n, menu);
        Ui<Button>("btn_calibrate", Node("calibrar", game));
        Ui<Button>("btn_siguiente", Node("siguiente", game));
        Label("txt_calibracion", "", Node("area_txt_calibracion", game));
        Label("txt_tutorial", "", Node("area_txt_tutorial", game));
        Label("txt_time_game", "Tiempo: 0", Node("tiempo", game));
        var score = Node("score", game);
        Label("txt_monedas", "Monedas: 0", score);
        Label("txt_paredes", "Paredes: 0", score);
        Label("txt_breakpath", "Fisuras: 0", score);
        Label("txt_velocidad_juego", "", score);
        Label("txt_warningarduino", "", game);

        var registro = Node("registro", game);
        var r = registro.AddComponent<Register>();
        Ui<InputField>("rut", registro);
        Label("txt_rut", "Rut:", registro);
        Label("txt_warning", "", registro);
        Label("txt_title_record", "Historial", registro);
        Label("txt_title_register", "Registro", registro);
        var datos = Node("datos_user", registro);
        foreach (var n in new[] { "user_names", "user_lastnames", "old" }) Ui<InputField>(n, datos);
        // Index 0 is the placeholder, so a value of 0 means no sex is chosen and 2 picks Femenino.
        Ui<Dropdown>("sex", datos).options.AddRange(new[] { "...", "Masculino", "Femenino" }.Select(o => new Dropdown.OptionData(o)));
        Label("txt_user_names", "Nombres:", datos);
        Label("txt_user_lastnames", "Apellidos:", datos);
        Label("txt_old", "Edad:", datos);
        Label("txt_sex", "Sexo:", datos);
        Ui<Button>("btn_send", Node("enviar", registro));
        Ui<Button>("btn_search", Node("buscar", registro));
        Ui<Button>("btn_close_record", Node("cerrar_historial", registro));
        var zone = Node("historial_zone", registro);
        foreach (var n in new[] { "txt_fecha_registro", "txt_hora_registro", "txt_total_paredes", "txt_total_monedas", "txt_total_fisuras" })
            Label(n, "", zone);

        Node("sensor", null).AddComponent<Sensor>();
        Node("lista_objetos", null).AddComponent<ListObject>();
        Node("nivel_uno", null).AddComponent<FirstLevel>();
        Node("nivel_dos", null).AddComponent<SecondLevel>();
        Node("nivel_final", null).AddComponent<FinalLevel>();
        var t = Node("tutorial", null).AddComponent<Tutorial>();
        // The generators sit at x = 10, to the right of the player at -5 and of the Destructor at
        // -12.
        Node("generador_monedas", null, 10).AddComponent<GeneratorMoney>();
        Node("generador_fisuras", null, 10).AddComponent<GeneratorFissure>();
        Node("generador_pared", null, 10).AddComponent<GeneratorWall>();
        Node("generador_trampolines", null, 10).AddComponent<GeneratorTrampoline>();
        // The player starts at x = -5 with gravity. It lands on ground, whose top is -1 + 1/2 =
        // -0.5, and with the default 1-unit box it comes to rest at y = 0.
        var jugador = Node("jugador", null, -5);
        jugador.tag = "Player";
        jugador.AddComponent<Player>();
        jugador.AddComponent<Animator>();
        jugador.AddComponent<Rigidbody2D>();
        jugador.AddComponent<BoxCollider2D>();
        Node("ground", null, 0, -1).AddComponent<BoxCollider2D>().size = new Vector2(100, 1);
        // A 1 by 100 trigger at x = -12 meets anything that crosses that column at any height.
        // Prefab clones carry bodies, so they raise trigger events there.
        var destructor = Node("Destructor", null, -12);
        destructor.tag = "Destructor";
        var trigger = destructor.AddComponent<BoxCollider2D>();
        trigger.size = new Vector2(1, 100);
        trigger.isTrigger = true;

        // Prefabs stay out of the scene until they are instantiated. A gravity of 0 keeps clones
        // from falling, and trigger boxes never land on the ground but still raise
        // OnTriggerEnter2D.
        Prefab<Money>("money_prefab", "Money", true);
        Prefab<Wall>("wall_prefab", "Wall", false);
        Prefab<Fissure>("fissure_prefab", "Fissure", false);
        Prefab<Trampoline>("trampoline_prefab", "Trampoline", true);
        // hole_prefab gets only a tag and no components, so its clones have no collider.
        objects["hole_prefab"] = GameObject.Prefab("hole_prefab");
        objects["hole_prefab"].tag = "Hole";

        // As the scene file does: each public object or component field is set from the object of its name.
        foreach (var b in objects.Values.SelectMany(o => o.GetComponents<MonoBehaviour>()))
            foreach (var f in b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (objects.TryGetValue(f.Name, out var o) && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
                    f.SetValue(b, f.FieldType == typeof(GameObject) ? o : o.GetComponent(f.FieldType));

        // Listeners run in the order they were added, so btn_siguiente calls Game's handler before
        // Tutorial's.
        Click("btn_start", g.InicarJuego);
        Click("btn_register", g.Registro);
        Click("btn_exit", g.Salir);
        Click("btn_tutorial", g.IniciarTutorial);
        Click("btn_calibrate", g.Calibrar);
        Click("btn_siguiente", g.BtnSiguientePresionado);
        Click("btn_siguiente", t.Siguiente);
        Click("btn_send", r.SetRegister);
        Click("btn_search", r.QueryRecordUser);
        Click("btn_close_record", r.CerrarHistorial);
    }

    /// <summary>
    /// The assignment's value is the node itself, so callers can chain AddComponent on the result.
    /// </summary>
    static GameObject Node(string name, GameObject parent, float x = 0, float y = 0)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y);
        if (parent != null) o.transform.SetParent(parent.transform);
        return objects[name] = o;
    }

    static T Ui<T>(string name, GameObject parent) where T : Component => Node(name, parent).AddComponent<T>();

    static void Label(string name, string text, GameObject parent) => Ui<Text>(name, parent).text = text;

    /// <summary>
    /// Every prefab gets its behaviour, a body and a trigger box; animated ones also get an
    /// Animator.
    /// </summary>
    static void Prefab<T>(string name, string tag, bool animated) where T : Component
    {
        var o = objects[name] = GameObject.Prefab(name);
        o.tag = tag;
        o.AddComponent<T>();
        if (animated) o.AddComponent<Animator>();
        o.AddComponent<Rigidbody2D>().gravityScale = 0;
        o.AddComponent<BoxCollider2D>().isTrigger = true;
    }

    /// <summary>
    /// The button must already be in objects with a Button component, so Click calls come after all
    /// nodes are built.
    /// </summary>
    static void Click(string button, Action call) => objects[button].GetComponent<Button>().onClick.AddListener(call);
}
