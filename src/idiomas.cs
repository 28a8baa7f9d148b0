/*
 * Loads localized strings from an XML file chosen by the system language, with English for
 * unlisted languages. Awake resets both static tables and loads once. Phrase elements go into the
 * returned table, which is kept as frase. Traduct elements are added straight into the static
 * traduct table that juego reads.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class idiomas : MonoBehaviour
{
	public static readonly string filepath ="Assets/Resources/Languages/{0}.xml";
	public static Dictionary<string, string> frase;  // la lista de frases
	public static Dictionary<string, string> traduct;  // la lista de frases
	
	void Awake ()
	{
		frase = new Dictionary<string, string>();
		traduct = new Dictionary<string, string>();
		string lang="English";
		switch (Application.systemLanguage) {
		case SystemLanguage.French:
			lang = "French";
			break;
		case SystemLanguage.German:
			lang = "German";
			break;
		case SystemLanguage.English:
			lang = "English";
			break;
		case SystemLanguage.Russian:
			lang = "Russian";
			break;
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.ChineseTraditional:
			lang = "Chinese";
			break;
		case SystemLanguage.Spanish:
		case SystemLanguage.Basque:
		case SystemLanguage.Catalan:
			lang = "Spanish";
			break;
		case SystemLanguage.Indonesian:
			lang = "Indonesian";
			break;
		case SystemLanguage.Portuguese:
			lang = "Portuguese";
			break;
			
		default:
			lang = "English";
			break;
		}
		LoadContent (lang);
	}

	public static void LoadContent (string lang)
	{
		Debug.Log("Idioma: "+lang);
		frase = Load (lang);
	}
	
	public static Dictionary<string, string> Load (string language)
	{
		XmlDocument xmlDoc = new XmlDocument ();
		// A null resolver keeps the loader from fetching external DTDs or entities.
		xmlDoc.XmlResolver = null;
		
		// The editor reads the file from disk under Assets, while builds load it as a TextAsset
		// from Resources; a missing or empty file yields an empty table.
		if (Application.isEditor) { // estamos en el editor
			System.IO.FileInfo fileInfo = new System.IO.FileInfo (string.Format (filepath, language));
			if (!fileInfo.Exists) {
				return new Dictionary<string, string> ();
			}
			xmlDoc.Load (string.Format (idiomas.filepath, language));
		} else {
			TextAsset filedata = Resources.Load ("Languages/"+language) as TextAsset; 
			if (filedata == null || string.IsNullOrEmpty (filedata.text)) {
				return new Dictionary<string, string> ();
			}
			xmlDoc.LoadXml (filedata.text);
		}
		
		Dictionary<string, string> dic = new Dictionary<string, string> ();
		XmlElement xmlRoot = xmlDoc.DocumentElement;
		foreach (XmlNode nodeTable in xmlRoot.ChildNodes) {
			if (nodeTable.Name == "phrase") {
				// Attributes are read by position, so the key must come first and the text second.
				// A repeated phrase key keeps the last value, while a repeated traduct key makes
				// Add throw.
				dic [nodeTable.Attributes [0].Value] = nodeTable.Attributes [1].Value;
			}
			if (nodeTable.Name == "traduct") {
				traduct.Add (nodeTable.Attributes [0].Value , nodeTable.Attributes [1].Value);
			}
		}
		
		return dic;
	}
}
