/*
 * Sets the attached Text to the non-null idiomas.traduct entry for clave.
 */
using UnityEngine;
using UnityEngine.UI;

public class traductor : MonoBehaviour {
	public string clave;
	void Start () {
		if (idiomas.traduct[clave]!=null) { GetComponent<Text>().text=idiomas.traduct[clave]; }
	}
}
