/*
 * Drives the bouncing ball. Each block hit gives an upward impulse, a squash-and-stretch and
 * points, and black cubes kill the ball. The final cube ends the level, and each eaten bolacome
 * ball grows it; MaxBolasAzules of them make it immune to black cubes. Results are reported to the
 * juego component on Interface, and Update eases the scale back and keeps the camera container
 * within one unit of the ball.
 */
using UnityEngine;

public class esfera : MonoBehaviour {
	public AudioClip sndBota;
	public AudioClip sndMuere;
	public AudioClip sndRompe;
	public AudioClip sndCome;
	public AudioClip sndInmune;
	Vector3 escala;
	public GameObject EfectoGolpe;
	public GameObject CamContainer;
	public GameObject Explosion;
	bool golpeando;
	string  AntCubo=string.Empty;
	public float distancia = 100;
	public bool Muerto;
	Color colorbola;
	int numbolasazules;
	public int MaxBolasAzules=5;
	/// <summary>
	/// Leaves an immune ball red and heavy; otherwise this restores the starting color and a mass
	/// of 1, ten seconds after the last eaten ball.
	/// </summary>
	void ReiniciaBola()
	{
		if(numbolasazules== MaxBolasAzules)
			return;
		GetComponent<MeshRenderer>().material.color=colorbola;
		GetComponent<Rigidbody>().mass=1;
	}
	/// <summary>
	/// Runs on every physics step of contact. Anything but CuboFinal goes on to OnCollisionEnter,
	/// so a lasting touch still counts, throttled there by golpeando.
	/// </summary>
	void OnCollisionStay(Collision collision) {
		if(juego.Final)
			return;
		if(  Muerto)
		{
			return;
		}
		if (collision.transform.name == "CuboFinal")
		{ 
			GameObject.Find ("Interface").GetComponent<juego>().SubeNivel();
			GetComponent<AudioSource>().PlayOneShot(sndMuere);
			ReinicaGolpe(); 
		}
		else
		{
			OnCollisionEnter(collision); // para muerte combinando
		}
	}
	void OnCollisionEnter(Collision collision) {
		if(golpeando)
			return;
		// Works as a debounce: later hits are ignored until ReinicaGolpe clears the flag, and
		// cancelling first restarts the 0.2 s window on each accepted hit.
		golpeando=true;
		CancelInvoke("ReinicaGolpe");
		Invoke("ReinicaGolpe",0.2f);
		if( 	 Muerto)
		{
			return;
		}

		if (collision.transform.tag == "Cubonegro" && numbolasazules != MaxBolasAzules)
		{ 
			GameObject.Find ("Interface").GetComponent<juego>().Muere();
			GetComponent<AudioSource>().PlayOneShot(sndMuere);
			numbolasazules=0;
			ReiniciaBola();
			ReinicaGolpe(); 
			Muerto=true;
			return;
		}
		if (collision.transform.name == "CuboFinal")
		{ 
			GameObject.Find ("Interface").GetComponent<juego>().SubeNivel(); 
			GetComponent<AudioSource>().PlayOneShot(sndMuere);
			ReinicaGolpe();
			numbolasazules=0;
			ReiniciaBola();
			return;
		}
		Vector3 escalanueva;
		// Eating makes the ball 3x wide and 2x tall. Once the count reaches MaxBolasAzules it
		// becomes 4x by 3x and earns 100 points; with the default 5, the fifth ball triggers this.
		if (collision.transform.name == "bolacome")
		{ 
			GameObject.Find ("Interface").GetComponent<juego>().SubePuntos( 10);
			GetComponent<AudioSource>().PlayOneShot(sndCome);
			GetComponent<MeshRenderer>().material.color=Color.blue;
			GetComponent<Rigidbody>().mass=4;
			GameObject ex=(GameObject) Instantiate(Explosion, transform.position,transform.rotation);
			Destroy(ex,1);
			Destroy(collision.transform.gameObject); // desintegra la bola 
			 
			CancelInvoke("ReiniciaBola");
			Invoke("ReiniciaBola",10);
			escalanueva= escala;
			escalanueva.y*=2;
			escalanueva.x*=3;
			if(numbolasazules<MaxBolasAzules) 
				numbolasazules++;
			if(numbolasazules== MaxBolasAzules)
			{
				GameObject.Find ("Interface").GetComponent<juego>().SubePuntos( 100);
				
				escalanueva= escala;
				escalanueva.y*=3;
				escalanueva.x*=4;
				GetComponent<AudioSource>().PlayOneShot(sndInmune);
				GetComponent<Rigidbody>().mass=6;
				GetComponent<MeshRenderer>().material.color=Color.red;
			}
			transform.localScale= escalanueva;
			return;
		}

		// Scores a point only when the block's parent name differs from the last one scored, so
		// repeated bounces on one parent score once; the block must have a parent.
		if( AntCubo  != collision.transform.parent.name) 
		{
			GameObject.Find ("Interface").GetComponent<juego>().SubePuntos( 1);
			AntCubo= collision.transform.parent.name;
		}
		// A downward impulse beyond 10 hides the block and clears its tag, so tag searches no
		// longer find it.
		if (collision.impulse.y < -10.00f)
		{ // se han colocado mal
			
			collision.transform.gameObject.SetActive(false); // desintegra el cubo
			collision.transform.gameObject.tag="Untagged";
			GetComponent<AudioSource>().PlayOneShot(sndRompe);
			GameObject.Find ("Interface").GetComponent<juego>().SubePuntos( 5);
			GameObject ex=(GameObject) Instantiate(Explosion, transform.position,transform.rotation);
			Destroy(ex,1);
		}
		GetComponent<Rigidbody>().AddForce(0,4.5f,0, ForceMode.Impulse);
		GetComponent<AudioSource>().PlayOneShot(sndBota);
		escalanueva= escala;
		if(numbolasazules== MaxBolasAzules)
		{
			escalanueva.y*=2;
			escalanueva.x*=2;
		}
		else
		{
			escalanueva.y*=.85f;
			escalanueva.x*=1.15f;
		}
		transform.localScale= escalanueva;
		GameObject efe=(GameObject) Instantiate(EfectoGolpe, transform.localPosition,transform.rotation);
		efe.transform.parent = transform;
		Destroy(efe,0.5f) ;
		
		if(numbolasazules!= MaxBolasAzules)
			Invoke("Alarga",0.1f); 

	}
	void Alarga()
	{
		Vector3 escalanueva = escala;
		escalanueva.y*=1.1f;
		escalanueva.x*=.9f;
		transform.localScale= escalanueva;
	}
	void ReinicaGolpe()
	{
		golpeando=false;
	}
	// Use this for initialization
	void Start () {
		escala = transform.localScale;
		golpeando =false;
		distancia = transform.position.y;
		colorbola=GetComponent<MeshRenderer>().material.color;
	}
	
	// Update is called once per frame
	void Update () {
		// && binds tighter than ||, so this reads x > 0.36 or (x < 0.34 and not immune). Lerp
		// closes 2*deltaTime of the gap toward escala each frame.
		if( transform.localScale.x >0.36f || transform.localScale.x < 0.34f && numbolasazules != MaxBolasAzules)
		{
			transform.localScale = Vector3.Lerp(transform.localScale, escala,2* Time.deltaTime);
		}
		if( transform.localScale.x >0.7f || transform.localScale.x < 0.6f &&  numbolasazules== MaxBolasAzules)
		{
			transform.localScale = Vector3.Lerp(transform.localScale, escala,2* Time.deltaTime);
		}
		
		if(Mathf.Abs( transform.position.y- CamContainer.transform.position.y)>1)
		{
			CamContainer.GetComponent<poscamara>().SetAltura(transform.position.y+0.5f);
		}
	}
}
