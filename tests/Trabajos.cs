/*
 * Each test sends Ejemplo command lines, then checks Text values, PlayerPrefs, printed lines and
 * objects looked up by name. The constructor runs before every test and points Console at a fresh
 * buffer, so lines printed by the stubs, such as "sound: sndBeep" from AudioSource.PlayOneShot,
 * can be searched. Parallel runs are turned off because Console, PlayerPrefs, Input, Time and
 * every Motor list are process-wide. Durations in wait commands are counted in 0.02 s frames, each
 * stretched by Time.timeScale.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/jobs.md, then the rules they rest on. Each starts from scene 0 of the example, with
/// PlayerPrefs and the game's statics as a new run has them, and drives it with the example's commands.
/// </summary>
public class Trabajos
{
	readonly StringWriter salida = new StringWriter();

	public Trabajos()
	{
		Console.SetOut(salida);
		PlayerPrefs.DeleteAll();
		// Static fields of juego outlive a scene load, so each test resets them by hand.
		juego.nNivel = 1;
		juego.nMarcador = 0;
		juego.Final = false;
		Application.isEditor = true;
		Application.systemLanguage = SystemLanguage.English;
		Advertisement.resultado = ShowResult.Finished;
		Input.boton = false;
		Input.touches = new Touch[0];
		Motor.salir = false;
		Run("load 0");
	}

	static void Run(params string[] ordenes) { foreach (string o in ordenes) Ejemplo.Orden(o); }
	static GameObject G(string nombre) => Ejemplo.Busca(nombre);
	static string T(string nombre) => G(nombre).GetComponent<Text>().text;
	static juego J => G("Interface").GetComponent<juego>();
	/// <summary>
	/// Counts only active objects tagged Pieza; templates sit outside Motor.objetos and are never
	/// counted.
	/// </summary>
	static int Piezas => GameObject.FindGameObjectsWithTag("Pieza").Length;
	/// <summary>The name of the piece that fell last, which the commands resolve to that piece.</summary>
	static string Nueva => Motor.objetos.Last(o => o.tag == "Pieza").name;

	[Fact]
	public void Job01_Textos_en_el_idioma_del_sistema()
	{
		Application.systemLanguage = SystemLanguage.French;
		Run("load 0", "hit BolaSalta CuboFinal");
		Assert.Equal("Niveau", T("Titulo"));
		Assert.Equal("Niveau 1 terminé", T("txtInfoNivel"));
	}

	[Fact]
	public void Idiomas_vasco_y_catalan_en_espanol_otro_en_ingles_y_sin_fichero_tabla_vacia()
	{
		foreach (var (idioma, texto) in new[] { (SystemLanguage.Catalan, "Nivel"), (SystemLanguage.Basque, "Nivel"), (SystemLanguage.Unknown, "Level") })
		{
			Application.systemLanguage = idioma;
			Run("load 0");
			// idiomas.traduct is static and is read straight after each load.
			Assert.Equal(texto, idiomas.traduct["nivel"]);
		}
		Application.isEditor = false;
		Run("load 0");
		Assert.Equal("Level", idiomas.traduct["nivel"]);
		string carpeta = Directory.GetCurrentDirectory();
		// A new empty folder has no Assets/Resources, so Resources.Load finds nothing in either
		// mode and the table ends up empty.
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
		try
		{
			foreach (bool editor in new[] { true, false })
			{
				Application.isEditor = editor;
				Run("load 0");
				Assert.Empty(idiomas.traduct);
			}
		}
		finally { Directory.SetCurrentDirectory(carpeta); }
	}

	[Fact]
	public void Job02_Inicio_de_escena()
	{
		Assert.Equal("1", T("tNivel"));
		PlayerPrefs.SetInt("Nivel", 7);
		Run("load 0");
		Assert.Equal(("7", "8"), (T("tNivel"), T("tNivelSiguiente")));
		Assert.True(G("Musica").activeSelf);
		Assert.False(G("MusicaWin").activeSelf);
		Assert.Equal(1.035f, Time.timeScale, 4);
		// Level 7 is expected to pick Colores[7] for both the background material and the fog.
		Assert.Equal(J.Colores[7], J.Fondo.color);
		Assert.Equal(J.Colores[7], RenderSettings.fogColor);
		PlayerPrefs.SetInt("Nivel", 300);
		Run("load 0");
		Assert.Equal(1.8f, Time.timeScale);
	}

	[Fact]
	public void Job03_Reinicia_lanza_piezas_y_borra_las_anteriores()
	{
		// 1.9 s is 95 frames with no piece yet; 0.2 s more brings the first one.
		Run("press Interface Reinicia", "wait 1.9");
		Assert.Equal(0, Piezas);
		Run("wait 0.2");
		Assert.Equal(1, Piezas);
		// Lifting the newest piece to y 9 before it lands is expected to raise the camera rig to
		// 9.
		Run("move " + Nueva + " 0 9 0", "hit " + Nueva + " Suelo", "wait 4");
		Assert.Equal(2, Piezas);
		Assert.Equal(9f, G("Camara").transform.position.y, 2);
		// Reinicia is expected to clear the pieces and the score and to bring the camera back to
		// 5.
		Run("press Interface Reinicia", "wait 1.5");
		Assert.Equal(0, Piezas);
		Assert.Equal("0", T("tMarcador"));
		Assert.Equal(5f, G("Camara").transform.position.y, 2);
		Assert.Contains("sound: sndBeep", salida.ToString());
	}

	[Fact]
	public void Job04_Pieza_cuelga_se_dirige_y_aterriza()
	{
		Run("press Interface Reinicia", "wait 2.5");
		GameObject pieza = G(Nueva);
		Assert.Equal(5.1f, pieza.transform.position.y, 3);
		Assert.True(pieza.GetComponent<Rigidbody>().isKinematic);
		// A press at 700 of the 800-pixel Screen.width lies right of centre, and the piece ends
		// near x 2; Job18 presses at 100 and expects about -2.
		Run("wait 0.5", "mouse down 700", "wait 1.5", "mouse up");
		Assert.False(pieza.GetComponent<Rigidbody>().isKinematic);
		Assert.InRange(pieza.transform.position.x, 2f, 2.05f);
		Run("hit " + pieza.name + " Suelo");
		Assert.Equal(("Pt: 2", "1"), (T("tMarcador"), T("tPlanta")));
		Assert.Equal(1 / 12f, J.Barra.localScale.x, 4);
		Run("move " + pieza.name + " 0 -6 0", "wait 0.02");
		Assert.True(G("PanelMuerte").activeSelf);
	}

	[Fact]
	public void Job05_Nivel_ganado_en_el_aterrizaje_10_mas_2_por_nivel_mas_1()
	{
		Run("press Interface Reinicia");
		// By the test's name, 10 + 2 × 1 + 1 = 13 landings win level 1; Final must stay false
		// before each of them.
		for (int n = 1; n <= 13; n++)
		{
			Assert.False(juego.Final);
			Run("wait 4");
			Run("hit " + Nueva + " Suelo");
		}
		Assert.True(G("PanelNuevoNivel").activeSelf);
		Assert.All(GameObject.FindGameObjectsWithTag("Pieza"), p => Assert.True(p.GetComponent<Rigidbody>().isKinematic));
		Assert.Null(GameObject.Find("BombaNuclear(Clone)"));
		// Eight more seconds drop nothing new once the level is won.
		Run("wait 8");
		Assert.Equal(13, Piezas);
	}

	[Fact]
	public void Job06_Nivel_completo()
	{
		// The 0.3 s wait is longer than the 0.2 s gap between counted hits, so both contacts
		// count.
		Run("hit BolaSalta Cube1", "wait 0.3", "hit BolaSalta CuboFinal");
		Assert.Equal("Level 1 completed", T("txtInfoNivel"));
		Assert.Equal(("2", "3"), (T("tNivel"), T("tNivelSiguiente")));
		Assert.Equal((2, 1), (PlayerPrefs.GetInt("Nivel"), PlayerPrefs.GetInt("PuntosNivel1")));
		Assert.Equal(("New record: 1 points", "1"), (T("txtFinalPuntosNivel"), T("TotalPuntosWin")));
		Assert.True(G("PanelNuevoNivel").activeSelf && G("BotonMasVideos").activeSelf && G("MusicaWin").activeSelf);
		Assert.False(G("Musica").activeSelf);
	}

	[Fact]
	public void Record_solo_si_se_supera_y_totales_de_los_niveles_guardados()
	{
		PlayerPrefs.SetInt("Nivel", 3);
		PlayerPrefs.SetInt("PuntosNivel1", 10);
		PlayerPrefs.SetInt("PuntosNivel2", 20);
		PlayerPrefs.SetInt("PuntosNivel3", 5);
		// Level 3's saved 5 is matched, not beaten, so it stays 5; the expected totals are 10 + 20
		// = 30 at death and 10 + 20 + 5 = 35 after SubeNivel.
		Run("load 0", "press Interface SubePuntos 5", "hit BolaSalta CuboNegro");
		Assert.Equal(("5 points", "30"), (T("txtFinalPuntos"), T("TotalPuntos")));
		Assert.Equal(5, PlayerPrefs.GetInt("PuntosNivel3"));
		Run("press Interface SubeNivel");
		Assert.Equal(("5 points", "35"), (T("txtFinalPuntosNivel"), T("TotalPuntosWin")));
	}

	[Fact]
	public void Job07_Muerte()
	{
		// Waiting 2.1 s lets the first piece fall before the death.
		Run("press Interface Reinicia", "wait 2.1", "hit BolaSalta Cube1", "wait 0.3", "hit BolaSalta CuboNegro");
		Assert.True(G("PanelMuerte").activeSelf);
		Assert.Equal("New record: 1 points", T("txtFinalPuntos"));
		Assert.Equal(1, PlayerPrefs.GetInt("PuntosNivel1"));
		Assert.Equal(1, Piezas);
		Assert.NotNull(GameObject.Find("SuperExplo(Clone)"));
		// The pieces are expected to be gone 1.1 s after death, and nothing new falls in the four
		// seconds after.
		Run("wait 1.1");
		Assert.Equal(0, Piezas);
		Run("wait 4");
		Assert.Equal(0, Piezas);
		Assert.Null(GameObject.Find("SuperExplo(Clone)"));
	}

	[Fact]
	public void Job08_Continuar_tras_un_video_completo()
	{
		Run("press Interface Reinicia", "hit BolaSalta Cube1", "wait 0.3", "hit BolaSalta CuboNegro", "press Interface ShowRewardedVideo");
		Assert.False(G("PanelMuerte").activeSelf || G("BotonMasVideos").activeSelf);
		Assert.True(G("Musica").activeSelf);
		Assert.Equal("Pt: 1", T("tMarcador"));
		// After the reward, play resumes and a piece falls within 2.1 s.
		Run("wait 2.1");
		Assert.Equal(1, Piezas);
	}

	[Fact]
	public void Video_saltado_o_fallido_no_premia()
	{
		Run("hit BolaSalta CuboNegro");
		foreach (ShowResult resultado in new[] { ShowResult.Skipped, ShowResult.Failed })
		{
			// Advertisement.Show passes this result straight to the callback.
			Advertisement.resultado = resultado;
			Run("press Interface ShowRewardedVideo", "wait 2.1");
			Assert.True(G("PanelMuerte").activeSelf);
			Assert.Equal(0, Piezas);
		}
	}

	[Fact]
	public void Job09_Recarga_tras_la_muerte_conserva_los_estaticos()
	{
		Run("hit BolaSalta Cube1", "wait 0.3", "hit BolaSalta CuboNegro");
		GameObject antes = G("Interface");
		// FinalPorMuerte reloads the scene: Interface is a new object, while the static score
		// stays at 1.
		Run("press Interface FinalPorMuerte");
		Assert.NotSame(antes, G("Interface"));
		Assert.False(G("PanelMuerte").activeSelf);
		Assert.Equal(1, juego.nMarcador);
	}

	[Fact]
	public void Job10_Enlace_a_la_tienda_y_salir()
	{
		Run("press Interface PulsaBtnHell");
		Assert.Contains("open: market://details?id=", salida.ToString());
		// The key lasts one frame, because Input.Limpia clears it once the frame has run, so a
		// wait must follow it.
		Run("key escape", "wait 1");
		Assert.True(Motor.salir);
	}

	[Fact]
	public void Job11_Bote_de_la_bola()
	{
		GameObject bola = G("BolaSalta");
		Run("hit BolaSalta Cube1");
		Assert.Equal("Pt: 1", T("tMarcador"));
		Assert.Equal(4.5f, bola.GetComponent<Rigidbody>().velocity.y);
		Assert.Contains("sound: sndBota", salida.ToString());
		Assert.Equal(0.35f * 0.85f, bola.transform.localScale.y, 4);
		Run("wait 0.12");
		Assert.True(bola.transform.localScale.y > 0.35f);
		Run("wait 3");
		Assert.InRange(bola.transform.localScale.x, 0.34f, 0.36f);
		// An impulse of -12 on the ball, and +12 on Cube3, is expected to hide the cube and clear
		// its tag.
		Run("hit BolaSalta Cube3 -12");
		Assert.False(G("Cube3").activeSelf);
		Assert.Equal(("Untagged", "Pt: 7"), (G("Cube3").tag, T("tMarcador")));
	}

	[Fact]
	public void Un_golpe_cada_0_2_s_y_un_punto_por_piso()
	{
		// By the test's name: the Cube3 hit at 0.16 s falls inside the 0.2 s gap, the Cube2 hit at
		// 0.22 s is on Cube1's floor (Piso1), and the Cube3 hit at 0.47 s is on a new floor
		// (Piso2).
		Run("hit BolaSalta Cube1", "wait 0.16", "hit BolaSalta Cube3");
		Assert.Equal("Pt: 1", T("tMarcador"));
		Run("wait 0.06", "hit BolaSalta Cube2");
		Assert.Equal("Pt: 1", T("tMarcador"));
		Run("wait 0.25", "hit BolaSalta Cube3");
		Assert.Equal("Pt: 2", T("tMarcador"));
	}

	[Fact]
	public void Job12_La_bola_muere_en_el_cubo_negro_y_la_torre_deja_de_girar()
	{
		// Touch input after the death is expected to leave the tower unturned.
		Run("hit BolaSalta CuboNegro", "touch began", "wait 0.02", "touch moved 10", "wait 0.02");
		Assert.True(G("BolaSalta").GetComponent<esfera>().Muerto);
		Assert.True(G("PanelMuerte").activeSelf);
		Assert.Equal(0f, G("Torre").transform.eulerAngles.y);
	}

	[Fact]
	public void Job13_Bolas_azules_e_inmunidad()
	{
		GameObject bola = G("BolaSalta");
		Run("hit BolaSalta bolacome");
		Assert.Equal("Pt: 10", T("tMarcador"));
		Assert.Equal((Color.blue, 4f), (bola.GetComponent<MeshRenderer>().material.color, bola.GetComponent<Rigidbody>().mass));
		Assert.Equal(0.35f * 3, bola.transform.localScale.x, 4);
		Assert.Equal(4, Motor.objetos.Count(o => o.name == "bolacome"));
		Run("wait 10.1");
		Assert.Equal((Color.white, 1f), (bola.GetComponent<MeshRenderer>().material.color, bola.GetComponent<Rigidbody>().mass));
		for (int i = 0; i < 4; i++) Run("wait 0.25", "hit BolaSalta bolacome");
		Assert.Equal("Pt: 150", T("tMarcador"));
		Run("wait 10.1", "hit BolaSalta CuboNegro");
		Assert.Equal((Color.red, 6f), (bola.GetComponent<MeshRenderer>().material.color, bola.GetComponent<Rigidbody>().mass));
		Assert.False(G("PanelMuerte").activeSelf);
		Run("wait 0.25", "hit BolaSalta CuboFinal");
		Assert.Equal((Color.white, 1f), (bola.GetComponent<MeshRenderer>().material.color, bola.GetComponent<Rigidbody>().mass));
	}

	[Fact]
	public void Job14_Nivel_ganado_por_la_bola_una_sola_vez()
	{
		Run("stay BolaSalta CuboFinal", "wait 0.3", "hit BolaSalta CuboFinal", "stay BolaSalta CuboFinal");
		Assert.True(juego.Final);
		Assert.Equal((2, "2"), (juego.nNivel, T("tNivel")));
	}

	[Fact]
	public void Job15_La_camara_sigue_a_la_bola_y_solo_sube()
	{
		Transform camara = G("Camara").transform;
		Run("move BolaSalta 0 10 0", "wait 0.04");
		Assert.InRange(camara.position.y, 5.1f, 6f);
		Run("wait 3");
		Assert.Equal(10.5f, camara.position.y, 2);
		Run("move BolaSalta 0 -3 0", "wait 3");
		Assert.Equal(10.5f, camara.position.y, 2);
		Run("press Camara ReiniciaPos", "wait 3");
		Assert.Equal(5f, camara.position.y, 2);
	}

	[Fact]
	public void Job16_Girar_la_torre_con_el_dedo()
	{
		Run("touch began", "wait 0.02", "touch moved 10", "wait 0.02", "touch ended", "wait 0.02");
		// One moved frame with dx 10 turns the tower by 10 × 100 × 0.02 degrees, scaled by
		// Time.timeScale.
		Assert.Equal(10 * 100 * 0.02f * Time.timeScale, G("Torre").transform.eulerAngles.y, 3);
		// Two fingers: only the newer steers, once a frame; once it lifts, the other drags without effect or error.
		foreach (var (fases, dx) in new[] { ("began began", 0f), ("moved moved", 10f), ("moved ended", 5f), ("moved", 5f) })
		{
			Input.touches = fases.Split(' ').Select(f => new Touch { phase = Enum.Parse<TouchPhase>(f, true), deltaPosition = new Vector2(dx, 0) }).ToArray();
			Run("wait 0.02");
		}
		// The 20 is the first 10 plus the newer finger's 10 in the "moved moved" frame; the frames
		// with dx 5 add nothing.
		Assert.Equal(20 * 100 * 0.02f * Time.timeScale, G("Torre").transform.eulerAngles.y, 3);
		Assert.DoesNotContain("Exception", salida.ToString());
	}

	[Fact]
	public void Job17_Bomba_atomica()
	{
		GameObject bomba = G("BombaAtomica");
		Run("trigger BombaAtomica Cube1");
		// Before activation, the bomb's trigger leaves cubes alone.
		Assert.True(G("Cube1").activeSelf);
		Run("trigger BombaAtomica BolaSalta", "wait 0.5");
		Assert.Equal(("BombaActivada", "Pt: 5"), (bomba.name, T("tMarcador")));
		Assert.False(bomba.GetComponent<Rigidbody>().isKinematic);
		Assert.NotEqual(0f, bomba.transform.eulerAngles.x);
		Run("trigger BombaActivada Cube1");
		Assert.False(G("Cube1").activeSelf);
		Assert.Equal("Pt: 10", T("tMarcador"));
		Assert.Contains("sound: Explo", salida.ToString());
		Assert.NotNull(GameObject.Find("EfectoExpl(Clone)"));
		Run("wait 6");
		// The activated bomb is expected to remove itself within six seconds.
		Assert.DoesNotContain(bomba, Motor.objetos);
	}

	[Fact]
	public void Job18_Bomba_nuclear()
	{
		Run("press Interface Reinicia", "wait 2.1");
		string pieza = Nueva;
		// The rare pick of LanzaPieza: its last prefab.
		GameObject bomba = (GameObject)UnityEngine.Object.Instantiate(J.Piezas3d[2]);
		Run("wait 0.5");
		Assert.True(bomba.GetComponent<Rigidbody>().isKinematic);
		Run("wait 0.6", "mouse down 100", "wait 1.5", "mouse up");
		Assert.False(bomba.GetComponent<Rigidbody>().isKinematic);
		Assert.InRange(bomba.transform.position.x, -2.05f, -2f);
		// Instantiate names the copy BombaNuclear(Clone), and that is the name these commands use.
		Run("hit BombaNuclear(Clone) " + pieza);
		Assert.Equal(0, Piezas);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		Run("hit BombaNuclear(Clone) CuboFinal");
		// On the final cube, the bomb is expected to hide its renderer and then remove itself 1.1
		// s later.
		Assert.False(bomba.GetComponent<MeshRenderer>().enabled);
		Run("wait 1.1");
		Assert.DoesNotContain(bomba, Motor.objetos);
	}

	[Fact]
	public void Job19_Opciones_y_silencio()
	{
		// The buttons panel starts hidden, and each PulsaOpciones toggles it.
		Assert.False(G("Botones").activeSelf);
		Run("press Menu PulsaOpciones");
		Assert.True(G("Botones").activeSelf);
		Assert.Contains("sound: Beep", salida.ToString());
		Run("press Menu PulsaOpciones", "press Menu PulsaMute");
		Assert.False(G("Botones").activeSelf);
		Assert.True(G("Musica").GetComponent<AudioSource>().mute && G("MusicaWin").GetComponent<AudioSource>().mute);
		Run("press Menu PulsaMute");
		Assert.False(G("Musica").GetComponent<AudioSource>().mute);
	}

	[Fact]
	public void Job20_Color_de_los_cubos_segun_el_nivel()
	{
		PlayerPrefs.SetInt("Nivel", 11);
		Run("load 0");
		// Level 11 is expected to pick the fourth of the eight colours, Colores[3].
		Assert.Equal(J.Colores[3], G("Cube1").GetComponent<MeshRenderer>().material.color);
	}

	[Fact]
	public void Job21_Modo_torre()
	{
		// In scene 1 there is no piece at 2.9 s, and the first appears by 3.1 s at the (0, 6, 0)
		// that Escena gives both prefabs.
		Run("load 1", "wait 2.9");
		Assert.Equal(0, Piezas);
		Run("wait 0.2");
		Assert.Equal(new Vector3(0, 6, 0), G(Nueva).transform.position);
		Run("wait 5");
		Assert.Equal(2, Piezas);
		// The 8 reaches ImpactoPieza as a float and is expected to lift the camera to 8.
		Run("press Torre ImpactoPieza 8", "wait 3");
		Assert.Contains("sound: RuidoImpacto", salida.ToString());
		Assert.Equal(8f, G("Camara").transform.position.y, 2);
	}

	[Fact]
	public void Job22_El_panel_de_muerte_arriba_ignora_otra_muerte()
	{
		Run("hit BolaSalta CuboNegro");
		Assert.True(G("PanelMuerte").activeSelf);
		// A second death while the panel is up must not refresh the final text, so the 3 added
		// points stay out of it.
		Run("press Interface SubePuntos 3", "press Interface Muere");
		Assert.Equal("0 points", T("txtFinalPuntos"));
	}

	[Fact]
	public void Job23_Intersticial_en_cada_segunda_llamada()
	{
		// The first death shows no interstitial; the second, after the rewarded continue, does.
		Run("press Interface Reinicia", "hit BolaSalta CuboNegro", "wait 1.1");
		Assert.DoesNotContain("interstitial", salida.ToString());
		Run("press Interface ShowRewardedVideo", "wait 2.1");
		Run("move " + Nueva + " 0 -6 0", "wait 1.1");
		Assert.Contains("interstitial shown", salida.ToString());
	}
}
