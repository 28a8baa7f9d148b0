using UnityEngine;

public class CPanel : MonoBehaviour {
	/// <summary>
	/// Shows or hides the panel it sits on.
	/// </summary>
	public void Muestra(bool ver)
	{
		gameObject.SetActive(ver);
	}
}
