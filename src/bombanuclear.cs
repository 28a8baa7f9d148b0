/*
 * A bomb that hangs kinematic for one second and then drops under physics. While it falls, holding
 * the mouse on either half of the screen slides it sideways, keeping x between -2 and 2. Each
 * contact spawns an explosion and removes any Pieza it hits.
 */
using UnityEngine;

public class bombanuclear : MonoBehaviour {

	bool Pulsado;
	public GameObject Explo;
	int contaexpl;
	bool Cayendo=true;
	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag =="Pieza")
			Destroy(collision.gameObject); // en teoria solo se topara con esto
		// On CuboFinal, or on a contact after three explosions, it hides at once but lives one more second.
		if(collision.gameObject.name  == "CuboFinal" || contaexpl > 2)
		{
			Destroy(gameObject,1);

			GetComponent<MeshRenderer>().enabled= false;
		}
		GameObject ex=(GameObject) Instantiate(Explo, transform.position,transform.rotation);
		Destroy(ex,1);
		contaexpl++;
		Cayendo=false;
	}
	void Activa()
	{
		GetComponent<Rigidbody>().isKinematic= false;
		Cayendo=true;
		contaexpl=0;
	}
	void Start()
	{
		Cayendo=true;
		GetComponent<Rigidbody>().isKinematic= true;
		Invoke("Activa",1);
	}

	void Update () {
		transform.Rotate(15*Time.deltaTime,0,0);
		if(juego.Final) return;
		// The first collision clears Cayendo, so a press can start steering only before the bomb
		// lands, while releasing always stops it.
		if (Input.GetMouseButtonDown(0) && Cayendo)
		{
			Pulsado = true;
		}
		if (Input.GetMouseButtonUp(0))
		{
			Pulsado = false;	
		}
		
		if (Pulsado)
		{
			Debug.Log(Input.mousePosition.x);
			if (Input.mousePosition.x> Screen.width/2)
			{
				if(transform.position.x <2) transform.Translate( 2 * Time.deltaTime,0,0);	
			}
			if(Input.mousePosition.x< Screen.width / 2)
			{
				if(transform.position.x > -2) transform.Translate( -2 * Time.deltaTime,0,0);						
			}
			
		}
	}
}
