// Stand-in for the Unity engine and its UI Text: only the members that src/ and example/ call. No renderer and no
// physics engine: the host (example/) builds the scene, runs frames with Motor.Fotograma and passes on input and contacts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		/// <summary>
		/// Only a GameObject can be cloned here, and only its own components, not its children;
		/// Unity also clones components and copies the whole hierarchy.
		/// </summary>
		public static Object Instantiate(Object original) => Motor.Clona((GameObject)original);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject g = Motor.Clona((GameObject)original);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}
		public static void Destroy(Object obj, float t = 0)
		{
			// A zero delay removes the object at once here, whereas Unity destroys it only after
			// the current Update loop.
			if (t > 0) Motor.destrucciones.Add((Motor.tiempo + t, (GameObject)obj));
			else Motor.Quita((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform;
		internal List<Component> componentes = new List<Component>();
		internal bool destruido;
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Motor.objetos.Add(this);
		}
		public T GetComponent<T>() => componentes.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			if (c is Transform t) { componentes.Remove(transform); transform = t; }
			componentes.Add(c);
			if (activeSelf && Motor.objetos.Contains(this)) Motor.Despierta(c);
			return c;
		}
		public void SetActive(bool value)
		{
			activeSelf = value;
			// Only Awake is sent here; Unity also sends OnEnable each time an object becomes
			// active.
			if (value && Motor.objetos.Contains(this)) componentes.ToList().ForEach(Motor.Despierta);
		}
		public void SendMessage(string methodName, object value = null)
		{
			if (!Motor.Envia(this, methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
		public static GameObject Find(string name) => Motor.objetos.LastOrDefault(o => o.activeInHierarchy && o.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Motor.objetos.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal virtual Component Copia() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool despierto, empezado;
		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Motor.invocaciones.Add(new Motor.Invocacion { m = this, metodo = methodName, cuando = Motor.tiempo + time, cada = repeatRate });
		public void CancelInvoke() => Motor.invocaciones.RemoveAll(i => i.m == this);
		public void CancelInvoke(string methodName) => Motor.invocaciones.RemoveAll(i => i.m == this && i.metodo == methodName);
		internal override Component Copia()
		{
			var c = (MonoBehaviour)base.Copia();
			c.despierto = c.empezado = false;
			return c;
		}
	}

	/// <summary>Position is the parent's position plus localPosition; parents carry no rotation or scale here.</summary>
	public class Transform : Component
	{
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion rotation;
		Transform padre;
		public Transform parent { get => padre; set { Vector3 p = position; padre = value; position = p; } }
		public Vector3 position
		{
			get => padre == null ? localPosition : padre.position + localPosition;
			set => localPosition = padre == null ? value : value - padre.position;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
		public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
		public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);
	}

	public class RectTransform : Transform { }

	/// <summary>The engine's loop: the scene's objects, invokes, delayed destroys, frames and scene loads.</summary>
	public static class Motor
	{
		/// <summary>A call by name when the scaled clock reaches cuando; again every cada seconds when cada > 0.</summary>
		internal class Invocacion { public MonoBehaviour m; public string metodo; public float cuando, cada; }
		public static List<GameObject> objetos = new List<GameObject>();
		internal static List<Invocacion> invocaciones = new List<Invocacion>();
		internal static List<(float cuando, GameObject g)> destrucciones = new List<(float, GameObject)>();
		static Dictionary<(Type, string), MethodInfo> metodos = new Dictionary<(Type, string), MethodInfo>();
		internal static float tiempo;
		/// <summary>Builds scene n; set by the host.</summary>
		public static Action<int> Construye;
		public static bool salir;

		/// <summary>One frame of the given unscaled length: Start, Update, due invokes, due destroys.</summary>
		public static void Fotograma(float segundos)
		{
			// No FixedUpdate or physics step runs here, so a Rigidbody's velocity never moves its
			// object; positions change only through scripts or move commands, unlike Unity.
			Time.deltaTime = segundos * Time.timeScale;
			tiempo += Time.deltaTime;
			Input.Avanza();
			var activos = objetos.Where(o => o.activeInHierarchy).SelectMany(o => o.componentes.OfType<MonoBehaviour>()).Where(m => m.enabled).ToList();
			foreach (var m in activos.Where(m => !m.empezado)) { m.empezado = true; Llama(m, "Start", null); }
			foreach (var m in activos.Where(m => !m.gameObject.destruido)) Llama(m, "Update", null);
			foreach (var i in invocaciones.Where(i => i.cuando <= tiempo).ToList())
			{
				if (!invocaciones.Contains(i)) continue;
				if (i.cada > 0) i.cuando += i.cada; else invocaciones.Remove(i);
				Llama(i.m, i.metodo, null);
			}
			foreach (var d in destrucciones.Where(d => d.cuando <= tiempo).ToList()) { destrucciones.Remove(d); Quita(d.g); }
			Input.Limpia();
		}
		/// <summary>Clears the scene, has the host build scene n and runs one frame of no length so that every Start has run.</summary>
		public static void Carga(int n)
		{
			objetos.ToList().ForEach(Quita);
			destrucciones.Clear();
			Application.loadedLevel = n;
			Construye(n);
			// The new scene is built at once inside this call; in Unity, LoadLevel completes in
			// the next frame.
			Fotograma(0);
		}
		/// <summary>Calls the method on each behaviour of g that has it, as SendMessage and contacts do; false when none has it.</summary>
		public static bool Envia(GameObject g, string metodo, object valor)
		{
			bool hay = false;
			foreach (var m in g.componentes.OfType<MonoBehaviour>().ToList()) hay |= Llama(m, metodo, valor);
			return hay;
		}
		static bool Llama(MonoBehaviour m, string metodo, object valor)
		{
			if (!metodos.TryGetValue((m.GetType(), metodo), out MethodInfo mi))
				metodos[(m.GetType(), metodo)] = mi = m.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (mi == null) return false;
			ParameterInfo[] ps = mi.GetParameters();
			if (ps.Length == 1 && valor is IConvertible) valor = Convert.ChangeType(valor, ps[0].ParameterType, CultureInfo.InvariantCulture);
			// As in the engine, an exception in a script is logged and the loop goes on.
			try { mi.Invoke(m, ps.Length == 0 ? null : new[] { valor }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
			return true;
		}
		internal static void Despierta(Component c)
		{
			if (c is MonoBehaviour m && !m.despierto) { m.despierto = true; Llama(m, "Awake", null); }
		}
		internal static GameObject Clona(GameObject o)
		{
			var g = new GameObject(o.name + "(Clone)") { tag = o.tag };
			g.componentes.Clear();
			foreach (Component c in o.componentes)
			{
				Component k = c.Copia();
				k.gameObject = g;
				g.componentes.Add(k);
				if (k is Transform t) g.transform = t;
			}
			g.SetActive(o.activeSelf);
			return g;
		}
		internal static void Quita(GameObject g)
		{
			if (g.destruido) return;
			g.destruido = true;
			objetos.Remove(g);
			invocaciones.RemoveAll(i => i.m.gameObject == g);
			objetos.Where(o => o.transform.parent == g.transform).ToList().ForEach(Quita);
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
	}

	/// <summary>Holds its Euler angles, each in [0, 360).</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(Grados(x), Grados(y), Grados(z)) };
		static float Grados(float a) => (a % 360 + 360) % 360;
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color blue => new Color(0, 0, 1);
		public static Color red => new Color(1, 0, 0);
		public static Color white => new Color(1, 1, 1);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Random
	{
		static readonly System.Random azar = new System.Random();
		/// <summary>The upper bound is excluded; min when the range is empty.</summary>
		public static int Range(int min, int max) => max <= min ? min : azar.Next(min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Time
	{
		public static float deltaTime, timeScale = 1;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape }
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum SystemLanguage { Basque, Catalan, Chinese, English, French, German, Indonesian, Portuguese, Russian, Spanish, ChineseSimplified, ChineseTraditional, Unknown }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	/// <summary>Set by the host; the loop turns the button's state into the frame's down and up edges.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static bool boton;
		public static KeyCode? tecla;
		static bool antes, ahora;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		/// <summary>
		/// The button argument is ignored here: every button reads the single state in boton,
		/// unlike Unity, which tracks each button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => ahora && !antes;
		public static bool GetMouseButtonUp(int button) => antes && !ahora;
		public static bool GetKeyDown(KeyCode key) => tecla == key;
		internal static void Avanza() { antes = ahora; ahora = boton; }
		/// <summary>After a frame: the key is released, ended touches go and the others stand still.</summary>
		internal static void Limpia()
		{
			tecla = null;
			touches = touches.Where(t => t.phase != TouchPhase.Ended).Select(t => new Touch { phase = TouchPhase.Stationary }).ToArray();
		}
	}

	/// <summary>
	/// A fixed width here, whereas in Unity it follows the window or device screen.
	/// </summary>
	public static class Screen { public static int width = 800; }

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public static class RenderSettings { public static Color fogColor; }

	public class Material : Object { public Color color = Color.white; }

	public class MeshRenderer : Behaviour
	{
		Material propio;
		public Material material { get => propio ??= new Material(); set => propio = value; }
		internal override Component Copia()
		{
			var c = (MeshRenderer)base.Copia();
			c.propio = propio == null ? null : new Material { color = propio.color };
			return c;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public float mass = 1;
		public Vector3 velocity;
		public void AddForce(float x, float y, float z, ForceMode mode)
		{
			Vector3 f = new Vector3(x, y, z) * (mode == ForceMode.Force || mode == ForceMode.Impulse ? 1 / mass : 1);
			// Forces change velocity even on a kinematic body here; Unity ignores forces on
			// kinematic bodies.
			velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? f * Time.deltaTime : f;
		}
	}

	public class Collider : Component { }

	public class Collision
	{
		public GameObject gameObject;
		public Vector3 impulse;
		public Transform transform => gameObject.transform;
		public Collision(GameObject other, Vector3 impulse) { gameObject = other; this.impulse = impulse; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public bool mute;
		public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip?.name);
	}

	public class TextAsset : Object { public string text; }

	public static class Resources
	{
		/// <summary>Assets/Resources/path.xml from the working folder, or null.</summary>
		public static Object Load(string path)
		{
			string f = "Assets/Resources/" + path + ".xml";
			// Reads only an .xml file from disk; Unity loads built assets of any type from
			// Resources folders.
			return File.Exists(f) ? new TextAsset { text = File.ReadAllText(f) } : null;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept only in memory, so values last until the process ends or DeleteAll is called; Unity
		/// stores them on disk.
		/// </summary>
		static readonly Dictionary<string, int> valores = new Dictionary<string, int>();
		public static bool HasKey(string key) => valores.ContainsKey(key);
		public static int GetInt(string key) => valores.TryGetValue(key, out int v) ? v : 0;
		public static void SetInt(string key, int value) => valores[key] = value;
		public static void DeleteAll() => valores.Clear();
	}

	public static class Application
	{
		/// <summary>From the machine's locale (LANG); languages the game doesn't name give Unknown.</summary>
		public static SystemLanguage systemLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
		{
			"eu" => SystemLanguage.Basque, "ca" => SystemLanguage.Catalan, "zh" => SystemLanguage.Chinese,
			"en" => SystemLanguage.English, "fr" => SystemLanguage.French, "de" => SystemLanguage.German,
			"id" => SystemLanguage.Indonesian, "pt" => SystemLanguage.Portuguese, "ru" => SystemLanguage.Russian,
			"es" => SystemLanguage.Spanish, _ => SystemLanguage.Unknown
		};
		public static bool isEditor = true;
		public static int loadedLevel;
		public static void LoadLevel(int index) => Motor.Carga(index);
		public static void OpenURL(string url) => Console.WriteLine("open: " + url);
		public static void Quit() => Motor.salir = true;
	}

	public class SerializeField : Attribute { }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = ""; }
}
