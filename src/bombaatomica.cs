using UnityEngine;

public class bombaatomica : MonoBehaviour {

	public AudioClip Explo;
	public GameObject EfectoExpl;
	bool Activada;
	/// <summary>
	/// Touching BolaSalta arms the bomb once. It falls, removes itself after 6 s and scores 5.
	/// </summary>
	void OnTriggerEnter(Collider other) {

		if(other.gameObject.name== "BolaSalta" && !Activada)
		{
			GetComponent<Rigidbody>().isKinematic	=	false	;
			Destroy(gameObject,6);
			GameObject.Find ("Interface").GetComponent<juego>().SubePuntos( 5);
			transform.name = "BombaActivada";
			Activada=true;
		}
		// Before arming, other contacts are ignored.
		if(!Activada) return;
		// Once armed, every collider whose name contains "Cube" is removed for 5 points each.
		if(other.gameObject.name.Contains("Cube"))
		{
			other.transform.gameObject.SetActive(false) ;
			GameObject.Find ("Interface").GetComponent<juego>().SubePuntos( 5);
			GetComponent<AudioSource>().PlayOneShot(Explo);
			GameObject ex=(GameObject) Instantiate(EfectoExpl, transform.position,transform.rotation);
			Destroy(ex,0.7f);
		}
		
	}
	// Update is called once per frame
	void Update () {
		transform.Rotate(30*Time.deltaTime,0,0);
		
	}
}
