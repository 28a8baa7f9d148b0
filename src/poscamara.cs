/*
 * Eases this object's height toward a target that SetAltura only raises and ReiniciaPos returns to
 * the start height, closing 5*deltaTime of the gap per frame.
 */
using UnityEngine;

public class poscamara : MonoBehaviour {
	float alturacam;
	float ant;
	float dif;
	
	public void SetAltura( float cual)
	{
		if(cual>alturacam)
			alturacam=cual;
	}
	public void ReiniciaPos()
	{
		alturacam = ant;
	}
	void Start () {
		alturacam=transform.position.y;
		ant = alturacam;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos= transform.position;
		pos.y = alturacam;
		transform.position = Vector3.Lerp( transform.position,pos, 5*Time.deltaTime);
	}
	
}
