/*
 * Drops a random piece, tagged Pieza, every five seconds after a three-second delay. ImpactoPieza
 * plays the impact sound and raises the camera target to the given height.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class juegotorre : MonoBehaviour {
	public GameObject[] Piezas3d;
	public AudioClip RuidoImpacto;
	public GameObject CamaraObj;
	public void ImpactoPieza(float altura)
	{
		GetComponent<AudioSource>().PlayOneShot(RuidoImpacto);
		CamaraObj.GetComponent<poscamara>().SetAltura(altura);
		
		}
	
	void LanzaPieza ()
	{
		
		
		// Random.Range with ints excludes its upper bound, so choices run from the first prefab to
		// the one before last.
		int nCual = Random.Range(0,Piezas3d.Length-1);
		
		
		GameObject Pieza=(GameObject) Instantiate(Piezas3d[nCual], Piezas3d[nCual].transform.position,Piezas3d[nCual].transform.rotation)  ;
		Pieza.tag="Pieza";
	}
 
  void Start () {
		InvokeRepeating("LanzaPieza",3,5 );
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
