/*
 * Drops a piece after a one-second kinematic hold, lets the player steer it sideways by holding
 * the mouse, and reports its first collision height and any fall below -5 to the juego component
 * on Interface.
 */
using UnityEngine;

public class piezaia : MonoBehaviour {
  private bool Pulsado;
  private bool Cayendo=true;
  void Activa () {
    GetComponent<Rigidbody>().isKinematic=false;
  }
  void OnCollisionEnter (Collision collision) {
    // Reports only the first contact.
    if (!Cayendo) { return; }
    GameObject.Find("Interface").GetComponent<juego>().ImpactoPieza(transform.position.y);
    Cayendo=false;
  }
  void Start () {
    Cayendo=true;
    GetComponent<Rigidbody>().isKinematic=true;
    Invoke("Activa",1f);
  }
  void Update () {
    if (juego.Final) { return; }
    // A press only starts steering while the piece is still falling.
    if (Input.GetMouseButtonDown(0) && Cayendo) { Pulsado=true; }
    if (Input.GetMouseButtonUp(0)) { Pulsado=false; }
    if (Pulsado) {
      if (Input.mousePosition.x>Screen.width/2) {
        if (transform.position.x < 2f) { transform.Translate(2f*Time.deltaTime,0f,0f); }
      }
      if (Input.mousePosition.x<Screen.width/2) {
        if (transform.position.x >-2f) { transform.Translate(-2f*Time.deltaTime,0f,0f); }
      }
    }
    if (transform.position.y<-5f) {
      GameObject.Find("Interface").GetComponent<juego>().Muere();
    }
  }
}
