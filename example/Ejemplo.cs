// Plays the engine's part, which these machines lack: builds the game's scenes in code as the engine's scenes hold
// them, runs the stand-in's frames and passes on typed input, contacts and button presses (commands in README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Ejemplo
{
	/// <summary>
	/// Each wait runs round(seconds / Frame) frames of 0.02 s before Time.timeScale, so wait 1.9
	/// gives 95 frames and wait 0.3 gives 15.
	/// </summary>
	const float Frame = 0.02f;
	/// <summary>
	/// One array is handed to juego.Colores and to every cubito, so all of them index the same
	/// eight colours.
	/// </summary>
	static readonly Color[] Colores = { Color.red, Color.blue, new Color(0, 1, 0), new Color(1, 1, 0), new Color(1, 0, 1), new Color(0, 1, 1), new Color(1, 0.5f, 0), new Color(0.5f, 0, 1) };

	/// <summary>
	/// The static constructor runs before Main or the first Orden call, so Motor.Carga already has
	/// a builder when scene 0 is loaded.
	/// </summary>
	static Ejemplo() => Motor.Construye = Escena;

	public static void Main()
	{
		Application.LoadLevel(0);
		string linea;
		while (!Motor.salir && (linea = Console.ReadLine()) != null) Orden(linea);
	}

	static GameObject O(string nombre, float x = 0, float y = 0, Transform padre = null)
	{
		var g = new GameObject(nombre);
		// The parent is set while the position is still zero, so x and y are relative to it: a
		// block at x 2 under Piso2, which sits at y 2, ends at (2, 2, 0).
		g.transform.parent = padre;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>A template: kept out of the running scene, only its clones play.</summary>
	static GameObject Prefab(string nombre)
	{
		var g = new GameObject(nombre);
		// Outside Motor.objetos the template is never found, updated or awoken, because
		// AddComponent only calls Awake on listed objects; Instantiate copies its components, and
		// the copy is awoken once it is listed.
		Motor.objetos.Remove(g);
		return g;
	}

	/// <summary>Every AudioClip field of m gets a clip named after the field.</summary>
	static T Clips<T>(T m) where T : MonoBehaviour
	{
		// typeof(T).GetFields() lists only public fields, so a private AudioClip field stays null.
		foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.FieldType == typeof(AudioClip))) f.SetValue(m, new AudioClip { name = f.Name });
		return m;
	}

	static GameObject Fisico(GameObject g, bool kinematic = false)
	{
		g.AddComponent<Rigidbody>().isKinematic = kinematic;
		g.AddComponent<MeshRenderer>();
		g.AddComponent<Collider>();
		return g;
	}

	static GameObject Camara(float y)
	{
		var cam = O("Camara", 0, y);
		cam.AddComponent<poscamara>();
		var principal = O("Main Camera", 0, 0, cam.transform);
		principal.tag = "MainCamera";
		principal.AddComponent<Camera>();
		return cam;
	}

	public static void Escena(int n)
	{
		if (n == 1)
		{
			var t = Clips(O("Torre").AddComponent<juegotorre>());
			t.gameObject.AddComponent<AudioSource>();
			// Both tower prefabs start at (0, 6, 0), and their clones keep that position.
			t.Piezas3d = new[] { Fisico(Prefab("Bloque")), Fisico(Prefab("Bloque2")) };
			t.Piezas3d[0].transform.position = t.Piezas3d[1].transform.position = new Vector3(0, 6, 0);
			t.CamaraObj = Camara(5);
			return;
		}
		// AddComponent on a listed, active object calls Awake at once, so idiomas is awake before
		// any later script in this scene has been added.
		O("Idiomas").AddComponent<idiomas>();
		var j = Clips(O("Interface").AddComponent<juego>());
		j.gameObject.AddComponent<AudioSource>();
		j.Piezas3d = new[] { Fisico(Prefab("Pieza")), Fisico(Prefab("Pieza2")), Fisico(Prefab("BombaNuclear")) };
		j.Piezas3d[0].AddComponent<piezaia>();
		j.Piezas3d[1].AddComponent<piezaia>();
		GameObject explosion = Prefab("Explosion");
		j.Piezas3d[2].AddComponent<bombanuclear>().Explo = explosion;
		// Every Text field of juego, private ones included, gets its own object named after the
		// field; this is how commands and tests read texts such as tNivel.
		foreach (FieldInfo f in typeof(juego).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(Text)))
			f.SetValue(j, O(f.Name).AddComponent<Text>());
		j.CamaraObj = Camara(5);
		j.Musica = O("Musica");
		j.MusicaWin = O("MusicaWin");
		j.PanelMuerte = O("PanelMuerte");
		j.PanelNuevoNivel = O("PanelNuevoNivel");
		j.BotonMasVideos = O("BotonMasVideos");
		foreach (var g in new[] { j.Musica, j.MusicaWin }) g.AddComponent<AudioSource>();
		foreach (var g in new[] { j.PanelMuerte, j.PanelNuevoNivel }) g.AddComponent<CPanel>();
		// Hidden from the start: Busca still finds these objects, but GameObject.Find does not.
		foreach (var g in new[] { j.PanelMuerte, j.PanelNuevoNivel, j.BotonMasVideos }) g.SetActive(false);
		j.Colores = Colores;
		j.Barra = O("Barra").AddComponent<RectTransform>();
		j.SuperExplo = Prefab("SuperExplo");
		j.Fondo = new Material();
		O("publicidad").AddComponent<GoogleMobileAdsDemoScript>();
		var menu = Clips(O("Menu").AddComponent<btnmenu>());
		menu.gameObject.AddComponent<AudioSource>();
		menu.PanelBotones = O("Botones");
		menu.PanelMusica = j.Musica;
		menu.PanelMusica2 = j.MusicaWin;
		var titulo = O("Titulo");
		titulo.AddComponent<Text>();
		titulo.AddComponent<traductor>().clave = "nivel";
		var bola = Fisico(O("BolaSalta", 0, 4));
		bola.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
		bola.AddComponent<AudioSource>();
		var esfera = Clips(bola.AddComponent<esfera>());
		esfera.EfectoGolpe = Prefab("EfectoGolpe");
		esfera.Explosion = explosion;
		esfera.CamContainer = j.CamaraObj;
		var torre = O("Torre");
		var toque = torre.AddComponent<TouchLogicV2>();
		toque.player = torre.transform;
		toque.Bola = bola;
		// Four floors hang under Torre, from Piso1 at y 3 down to Piso4 at y 0, with block i at x
		// i; the five bolacome share one name, and Busca picks the newest active one.
		string[][] pisos = { new[] { "Cube1", "Cube2", "CuboNegro" }, new[] { "Cube3", "BombaAtomica", "Cube4" }, Enumerable.Repeat("bolacome", 5).ToArray(), new[] { "CuboFinal" } };
		for (int p = 0; p < pisos.Length; p++)
		{
			var piso = O("Piso" + (p + 1), 0, 3 - p, torre.transform);
			for (int i = 0; i < pisos[p].Length; i++)
			{
				var b = Fisico(O(pisos[p][i], i, 0, piso.transform), true);
				// Only Cube1 to Cube4 match, because CuboNegro and CuboFinal begin with Cubo, not
				// Cube.
				if (b.name.StartsWith("Cube")) b.AddComponent<cubito>().Colores = Colores;
				if (b.name == "CuboNegro") b.tag = "Cubonegro";
				if (b.name != "BombaAtomica") continue;
				b.AddComponent<AudioSource>();
				Clips(b.AddComponent<bombaatomica>()).EfectoExpl = Prefab("EfectoExpl");
			}
		}
		// A bare collider with no Rigidbody or renderer: contacts with it come only from hit, stay
		// or trigger commands.
		O("Suelo", 0, -1).AddComponent<Collider>();
	}

	/// <summary>The newest active object of that name, else the newest hidden one.</summary>
	public static GameObject Busca(string nombre) =>
		Motor.objetos.LastOrDefault(o => o.name == nombre && o.activeInHierarchy) ?? Motor.objetos.LastOrDefault(o => o.name == nombre)
		?? throw new ArgumentException("no object named " + nombre);

	/// <summary>
	/// Parses with the invariant culture, so 0.5 reads the same under any locale.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>Carries out one command line; see README.</summary>
	public static void Orden(string linea)
	{
		string[] p = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0) return;
		try
		{
			switch (p[0])
			{
				case "wait":
					// Also stops early once a frame has set Motor.salir.
					for (int i = (int)Math.Round(F(p[1]) / Frame); i > 0 && !Motor.salir; i--) Motor.Fotograma(Frame);
					break;
				case "mouse":
					// Only the button state is set here; the next frame's Input.Avanza turns a
					// change into GetMouseButtonDown or GetMouseButtonUp. Only x of the position
					// is given, and only on down.
					Input.boton = p[1] == "down";
					if (Input.boton) Input.mousePosition = new Vector3(F(p[2]), 0, 0);
					break;
				case "touch":
					var fase = Enum.Parse<TouchPhase>(p[1], true);
					// Replaces every touch with this one, and gives a delta only to a moved touch;
					// after the frame, Input.Limpia drops an ended touch and makes the rest
					// stationary.
					Input.touches = new[] { new Touch { phase = fase, deltaPosition = new Vector2(fase == TouchPhase.Moved ? F(p[2]) : 0, 0) } };
					break;
				case "key":
					Input.tecla = Enum.Parse<KeyCode>(p[1], true);
					break;
				case "hit":
				case "stay":
				case "trigger":
					GameObject a = Busca(p[1]), b = Busca(p[2]);
					// Both sides get the contact, with opposite impulses: hit BolaSalta Cube3 -12
					// gives the ball an impulse of (0, -12, 0) and Cube3 an impulse of (0, 12, 0).
					float impulso = p.Length > 3 ? F(p[3]) : 0;
					string metodo = p[0] == "hit" ? "OnCollisionEnter" : p[0] == "stay" ? "OnCollisionStay" : "OnTriggerEnter";
					// A trigger passes the other object's Collider, which is null when it has
					// none.
					Motor.Envia(a, metodo, p[0] == "trigger" ? b.GetComponent<Collider>() : new Collision(b, new Vector3(0, impulso, 0)));
					Motor.Envia(b, metodo, p[0] == "trigger" ? a.GetComponent<Collider>() : new Collision(a, new Vector3(0, -impulso, 0)));
					break;
				case "move":
					Busca(p[1]).transform.position = new Vector3(F(p[2]), F(p[3]), F(p[4]));
					break;
				case "press":
					// The argument is tried as a bool, then as a float, and otherwise kept as
					// text: SubePuntos 5 sends 5f, which Llama converts to the method's parameter
					// type.
					Busca(p[1]).SendMessage(p[2], p.Length < 4 ? null : bool.TryParse(p[3], out bool si) ? si : float.TryParse(p[3], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) ? x : p[3]);
					break;
				case "load":
					Application.LoadLevel(int.Parse(p[1]));
					break;
				// With no name given, prints every Text in the scene, hidden ones included.
				case "show" when p.Length == 1:
					foreach (var g in Motor.objetos.Where(g => g.GetComponent<Text>() != null)) Console.WriteLine(g.name + ": " + g.GetComponent<Text>().text);
					break;
				case "show":
					Muestra(Busca(p[1]));
					break;
				default:
					Console.WriteLine("unknown command: " + linea);
					break;
			}
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
		{
			// Bad arguments end up here and the loop goes on: a missing word gives
			// IndexOutOfRangeException, a bad number gives FormatException, and an unknown name or
			// enum value gives ArgumentException. Exceptions thrown inside game scripts are
			// already logged by Motor.
			Console.WriteLine("cannot do '" + linea + "': " + e.Message);
		}
	}

	static void Muestra(GameObject g)
	{
		Transform t = g.transform;
		string s = FormattableString.Invariant($"{g.name}: active {g.activeSelf}, tag {g.tag}, position {t.position}, localScale {t.localScale}, eulerAngles {t.eulerAngles}");
		var rb = g.GetComponent<Rigidbody>();
		if (rb != null) s += FormattableString.Invariant($", isKinematic {rb.isKinematic}, mass {rb.mass}");
		var mr = g.GetComponent<MeshRenderer>();
		if (mr != null) s += $", colour {mr.material.color}, renderer enabled {mr.enabled}";
		var au = g.GetComponent<AudioSource>();
		if (au != null) s += $", mute {au.mute}";
		Console.WriteLine(s);
	}
}
