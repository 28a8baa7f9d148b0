/*
 * Tints the cube by the current level, cycling through the first eight Colores entries.
 */
using UnityEngine;

public class cubito : MonoBehaviour {
	int nivel;
	public Color[] Colores;
	// Use this for initialization
	void Start () {
		nivel=juego.nNivel;
		Color col= Colores[nivel %8];
		GetComponent<MeshRenderer>().material.color=col;
	}
	

}
