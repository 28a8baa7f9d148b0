using UnityEngine;

public class btnmenu : MonoBehaviour {
	public GameObject PanelBotones;
	public AudioClip Beep;
	public GameObject PanelMusica; // panel que contiene la música ambiental o AudioListener
	public GameObject PanelMusica2; // segundo objeto con musica, este panel es para el silencio en la cuenta atrás

	public void PulsaOpciones()
	{
		// Toggles the options panel and always beeps, whether opening or closing.
		PanelBotones.SetActive(!PanelBotones.activeSelf)	;
		GetComponent<AudioSource>().PlayOneShot(Beep);
	}
	
	/// <summary>
	/// Each source flips on its own, so two sources that start with different mute states keep
	/// differing.
	/// </summary>
	public void PulsaMute()
	{
		PanelMusica.GetComponent<AudioSource>().mute= 
			!PanelMusica.GetComponent<AudioSource>().mute;
		PanelMusica2.GetComponent<AudioSource>().mute= 
			!PanelMusica2.GetComponent<AudioSource>().mute;
	}
	void Start () {
		PanelBotones.SetActive(false)	;

	}
	
}
