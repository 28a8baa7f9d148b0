/*
 * Runs a round of the stacking game: LanzaPieza drops a random piece every four seconds, and
 * ImpactoPieza counts landed pieces and fills the progress bar. A level ends through SubeNivel
 * once enough pieces land or the ball reaches the final cube, or through Muere on a black cube.
 * The level, per-level best scores, and the static score and Final flag are shared with other
 * scripts and saved in PlayerPrefs. Reinicia starts a fresh round, and VideoVisto resumes after a
 * finished rewarded video.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class juego : MonoBehaviour {
	public GameObject[] Piezas3d;
	public static int nNivel=1;
	public AudioClip RuidoImpacto;
	public GameObject CamaraObj;
	Vector3 PosCamaraIni;
	public GameObject Musica;
	public GameObject MusicaWin;
	public Text tNivel;
	public Text tMarcador;
	public Text tNivelSiguiente;
	public Text tPlanta;
	static public int nMarcador;
	Vector3 PosBola;
	Quaternion RotCosa;
	public GameObject PanelMuerte;
	public Text txtFinalPuntos;
	public GameObject PanelNuevoNivel;
	public GameObject BotonMasVideos;
	public Text txtFinalPuntosNivel;
	public Text txtInfoNivel;
	public static bool Final;
	public Color[] Colores;
	public AudioClip sndBeep;
	GameObject[] Plataformas;
	int nPiezas;
	[SerializeField]
	private Text TotalPuntos;
	[SerializeField]
	private Text TotalPuntosWin;
	public RectTransform Barra;
	public Text MaxBolas;
	int ContaPubli;
	public GameObject SuperExplo;
	public Material Fondo;
	public void ImpactoPieza(float altura)
	{
		GetComponent<AudioSource>().PlayOneShot(RuidoImpacto);
		CamaraObj.GetComponent<poscamara>().SetAltura(altura);
		SubePuntos(2);
		nPiezas++;
		// The number of pieces needed grows with the level. At nNivel 3, maximo is 16, the bar
		// reaches 0.5 at 8 pieces, and the level ends on the 17th because the test is strictly
		// greater.
		int maximo= 10+ 2 * nNivel;
		float fAvance =  (float)nPiezas/ maximo;
		Vector3 Escala= Barra.localScale;
		Escala.x = fAvance;
		Barra.localScale = Escala;
		tPlanta.text= nPiezas.ToString();



		if(nPiezas > maximo)
		{
			GameObject[] Piezas = GameObject.FindGameObjectsWithTag("Pieza");
		
			for (int x = 0; x < Piezas.Length ; x ++)
			{
				Piezas[x].GetComponent<Rigidbody>().isKinematic =true;
			}
			// Called without arguments, this cancels every pending Invoke on this component, which
			// stops the piece spawner.
			CancelInvoke();
			
			SubeNivel();
		}
	}
	void LanzaPieza ()
	{
		
		
		// The int overload excludes its upper bound, so the last prefab appears only through the
		// roll below. That roll needs a level above 6 and more than 15 pieces, with a 1 in (20 +
		// nNivel) chance, for example 1 in 30 at level 10.
		int nCual = Random.Range(0,Piezas3d.Length-1);
		
		if(nNivel  > 6 &&  nPiezas> 15)
		{
			if(Random.Range(0,20 +nNivel) == 10)
				nCual = Piezas3d.Length-1;
		}
		GameObject Pieza=(GameObject) Instantiate(Piezas3d[nCual], Piezas3d[nCual].transform.position,Piezas3d[nCual].transform.rotation)  ;
		Vector3 pos= Pieza.transform.position;
		pos .y= Camera.main.transform.position.y +0.1F;
		Pieza.transform.position = pos;
		Pieza.tag="Pieza";
	}
	public void SndBeep()
	{
		GetComponent<AudioSource>().PlayOneShot(sndBeep);
	}
	public  void SubePuntos(int cuan)
	{
		nMarcador+=cuan;
		tMarcador.text="Pt: "+ nMarcador.ToString();
		
	}
	public void SubeNivel()
	{
		// Final makes this run once per round, and the best score is stored under the level just
		// completed, before nNivel advances.
		if(Final)
			return;
		Final=true;
		Musica.SetActive(false)	;
		MusicaWin.SetActive(true)	;
		string clave = "PuntosNivel"+ nNivel.ToString();
		// The traduct keys used here must exist in the loaded language file, or the dictionary
		// lookup throws.
		txtInfoNivel.text= idiomas.traduct["nivel"] + " "+ nNivel.ToString() + " " + idiomas.traduct["completado"];
		nNivel++;
		tNivel.text=nNivel.ToString();
		tNivelSiguiente.text=(nNivel+1).ToString();
		PlayerPrefs.SetInt("Nivel", nNivel);
		int nPuntosGuardados=0;
		if(PlayerPrefs.HasKey (clave)) 		nPuntosGuardados= PlayerPrefs.GetInt(clave);
		if(nMarcador> nPuntosGuardados)
		{
			txtFinalPuntosNivel.text=idiomas.traduct["record"] +nMarcador.ToString() +idiomas.traduct["puntos"];
			PlayerPrefs.SetInt(clave, nMarcador); // guarda el maximo
			
		}
		else 
		{
			txtFinalPuntosNivel.text=nMarcador.ToString() +  idiomas.traduct["puntos"];
		}
		PanelNuevoNivel.GetComponent<CPanel>().Muestra(true);

		Invoke("MuestraPubliConRetardo",1);
		BotonMasVideos.SetActive(true);

		// Suma de puntos totales
		int Total=0;
		// Runs after the increment, so the total includes the level just finished.
		for (int x = 1; x< nNivel; x++)
		{
			clave = "PuntosNivel"+x.ToString();
			if(PlayerPrefs.HasKey (clave)) 		Total += PlayerPrefs.GetInt(clave);

		}
		if(Total > 0)
			TotalPuntosWin.text = Total.ToString();
	}
	void MuestraPubliConRetardo()
	{
		// ContaPubli starts at 0, so the first end screen shows no ad, the second does, and so on.
		if(ContaPubli % 2 ==1)
			GameObject.Find("publicidad").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
		ContaPubli ++;
	}
	public void Reinicia()
	{
		GetComponent<AudioSource>().PlayOneShot(sndBeep);
		GameObject[] Piezas = GameObject.FindGameObjectsWithTag("Pieza");
		for (int x = 0; x < Piezas.Length ; x ++)
		{
			Destroy(Piezas[x]);
		}
		CamaraObj.GetComponent<poscamara>().ReiniciaPos();
		InvokeRepeating("LanzaPieza",2,4 );
		// Game speed rises 0.005 per level: level 40 runs at 1.2, and from level 160 on it stays
		// at the 1.8 cap.
		Time.timeScale=1+ nNivel/200f;
		if(Time.timeScale>1.8f) Time.timeScale=1.8f;
		GameObject.Find("publicidad").GetComponent<GoogleMobileAdsDemoScript>().PreparaCompleto();
		nMarcador=0;
		tMarcador.text="0"	;
		Musica.SetActive(true)	;
		MusicaWin.SetActive(false)	;
		Final=false;
		nPiezas=0;
		// Background and fog cycle through Colores by level, so the array must not be empty.
		Color col = Colores[nNivel % Colores.Length];
		// Cambio de colores
		Fondo.color=col;
		RenderSettings.fogColor=col;
	
	}
	void Start () {
		if(!PlayerPrefs.HasKey ("Nivel")) 
		{
			nNivel=1;
		}
		else  nNivel= PlayerPrefs.GetInt("Nivel");
		
		
		tNivel.text=nNivel.ToString();
		tNivelSiguiente.text=(nNivel+1).ToString();
		Musica.SetActive(true)	;
		MusicaWin.SetActive(false)	;
		Time.timeScale=1+ nNivel/200f;
		if(Time.timeScale>1.8f) Time.timeScale=1.8f;
		PosCamaraIni= CamaraObj.transform.position;
		Color col = Colores[nNivel % Colores.Length];
		Fondo.color=col;
		RenderSettings.fogColor=col;
		
	}
	/// <summary>
	/// Unlike Reinicia, this keeps the score, piece count and camera height, and it resumes
	/// spawning.
	/// </summary>
	public void VideoVisto()
	{
		BotonMasVideos.SetActive(false);
		PanelMuerte.GetComponent<CPanel>().Muestra(false);
		
		GetComponent<AudioSource>().PlayOneShot(sndBeep);
		InvokeRepeating("LanzaPieza",2,4 );
		Time.timeScale=1+ nNivel/200f;
		if(Time.timeScale>1.8f) Time.timeScale=1.8f;
		GameObject.Find("publicidad").GetComponent<GoogleMobileAdsDemoScript>().PreparaCompleto();
		
		Musica.SetActive(true)	;
		MusicaWin.SetActive(false)	;
		Final=false;
		Color col = Colores[nNivel % Colores.Length];
		Fondo.color=col;
		RenderSettings.fogColor=col;
	}
	public void Muere()
	{
		// An open death panel marks a death already handled, so repeated black-cube contacts do
		// nothing.
		if(PanelMuerte.activeSelf) return;
		CancelInvoke("LanzaPieza");
		GameObject[] Piezas = GameObject.FindGameObjectsWithTag("Pieza");
		for (int x = 0; x < Piezas.Length ; x ++)
		{
			Destroy(Piezas[x], 1);
		}
		GameObject super=(GameObject) Instantiate(SuperExplo);
		Destroy(super,3);
		string clave = "PuntosNivel"+ nNivel.ToString();
		int nPuntosGuardados=0;
		if(PlayerPrefs.HasKey (clave)) 		nPuntosGuardados= PlayerPrefs.GetInt(clave);
		if(nMarcador> nPuntosGuardados)
		{
			txtFinalPuntos.text=idiomas.traduct["record"]  +nMarcador.ToString() +  idiomas.traduct["puntos"];
			PlayerPrefs.SetInt(clave, nMarcador); // guarda el maximo
		}
		else 
		{
			txtFinalPuntos.text=nMarcador.ToString() + idiomas.traduct["puntos"];
		}

		Invoke("MuestraPubliConRetardo",1);
		PanelMuerte.GetComponent<CPanel>().Muestra(true);
		
		// Suma de puntos totales
		int Total=0;
		// Covers only levels below the current one, so it leaves out the entry for this level that
		// was just saved above.
		for (int x = 1; x< nNivel; x++)
		{
			clave = "PuntosNivel"+x.ToString();
			if(PlayerPrefs.HasKey (clave)) 		Total += PlayerPrefs.GetInt(clave);
			
		}
		if(Total > 0)
			TotalPuntos.text = Total.ToString();

	}
	void FinalPorMuerte()
	{
		Application.LoadLevel(Application.loadedLevel);

	}
	public void PulsaBtnHell()
	{
		Application.OpenURL("market://details?id=com.drabevel.diskhelixjump");

	}
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	public void ShowRewardedVideo()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;   
		Advertisement.Show("rewardedVideo", options);
	}
	
	void HandleShowResult(ShowResult result)
	{
		// Only a fully watched video resumes play; skipped or failed ones just log.
		if (result == ShowResult.Finished) {
			Debug.Log ("Video completed - Offer a reward to the player");
			VideoVisto ();
	
		}
		else if (result == ShowResult.Skipped) {
			Debug.LogWarning ("Video was skipped - Do NOT reward the player");
			
		}
		else if (result == ShowResult.Failed) {
			Debug.LogError ("Video failed to show");
		}
	}
}
