// Stand-in do motor Unity (nao e o Unity): so os membros que os scripts do jogo chamam, escritos a partir deles.
// Faz de verdade o que os scripts esperam: mensagens chamadas pelo nome, corrotinas, Find, cenas, tempo e teclas.
// Nao ha fisica nem desenho: o hospedeiro (example/) constroi as cenas, entrega os contatos e mostra a tela.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x; this.y = y; this.z = z;
		}
	}

	public class Object
	{
		public static void Destroy(Object o)
		{
			// This removes at once and accepts only a GameObject, where a component gives a cast
			// error. Unity destroys after the current frame's updates and can destroy a single
			// component.
			Motor.objetos.Remove((GameObject)o);
		}
	}

	public class GameObject : Object
	{
		public string name;
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> componentes = new List<Component>();

		public GameObject(string nome)
		{
			name = nome;
			transform = AddComponent<Transform>();
			Motor.objetos.Add(this);
		}

		public void SetActive(bool ativo) { activeSelf = ativo; }

		public T GetComponent<T>() where T : Component
		{
			return (T)componentes.Find(c => c is T);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			componentes.Add(c);
			return c;
		}

		public static GameObject Find(string nome)
		{
			return Motor.objetos.Find(o => o.activeSelf && o.name == nome);
		}

		public void SendMessage(string metodo, object valor = null)
		{
			// A method name no component has is ignored here. Unity's default SendMessage logs an
			// error when there is no receiver.
			foreach (Component c in componentes.ToArray())
				Motor.Chamar(c, metodo, valor);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public string name { get { return gameObject.name; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Transform parent;
	}

	public class Collider : Component { }

	public class TextMesh : Component
	{
		public string text;
	}

	public class MonoBehaviour : Component
	{
		internal bool iniciado;

		public Coroutine StartCoroutine(IEnumerator rotina)
		{
			Coroutine c = new Coroutine { rotina = rotina, dono = this };
			Motor.corrotinas.Add(c);
			c.Avancar();
			return c;
		}
	}

	public class Coroutine
	{
		internal IEnumerator rotina;
		internal MonoBehaviour dono;
		internal bool fim;

		// roda ate o proximo yield; o que ele devolve diz quando continuar
		internal void Avancar()
		{
			try
			{
				fim = !rotina.MoveNext();
			}
			catch (Exception e)
			{
				fim = true;
				Console.Error.WriteLine(e);
			}
		}

		internal bool Pronta()
		{
			object espera = rotina.Current;
			if (espera is WaitForSeconds w)
				return Time.tempo >= w.ate;
			return !(espera is Coroutine outra) || outra.fim;
		}
	}

	public class WaitForSeconds
	{
		internal double ate;

		public WaitForSeconds(float segundos)
		{
			ate = Time.tempo + segundos;
		}
	}

	public static class Time
	{
		public static float deltaTime, timeScale = 1;
		internal static double tempo; // tempo de jogo (escalado) desde o inicio
	}

	public enum KeyCode { Return, Escape, Space }

	public static class Input
	{
		public static HashSet<KeyCode> teclas = new HashSet<KeyCode>(); // apertadas neste quadro
		public static bool anyKeyDown { get { return teclas.Count > 0; } }

		public static bool GetKeyDown(KeyCode tecla)
		{
			return teclas.Contains(tecla);
		}
	}

	public static class Application
	{
		public static bool saiu;

		public static void LoadLevel(int cena) { Motor.cenaPedida = cena; }

		public static void Quit() { saiu = true; }
	}

	public static class Random
	{
		private static System.Random gerador = new System.Random();

		public static int Range(int min, int max)
		{
			return gerador.Next(min, max);
		}
	}

	// a parte do motor que o hospedeiro chama: comecar, e rodar um quadro
	public static class Motor
	{
		public static List<GameObject> objetos = new List<GameObject>();
		internal static List<Coroutine> corrotinas = new List<Coroutine>();
		public static int cenaPedida = -1;
		private static Action<int> construir;

		// como um processo novo: tempo normal, e a cena 0 pedida ao construtor do hospedeiro
		public static void Iniciar(Action<int> construtor)
		{
			construir = construtor;
			Time.timeScale = 1;
			Application.saiu = false;
			Application.LoadLevel(0);
		}

		public static void Quadro(float segundos)
		{
			if (cenaPedida >= 0)
			{
				objetos.Clear();
				corrotinas.Clear();
				construir(cenaPedida);
				cenaPedida = -1;
			}
			Time.deltaTime = segundos * Time.timeScale;
			Time.tempo += Time.deltaTime;

			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject o in objetos.FindAll(o => o.activeSelf))
				scripts.AddRange(o.componentes.OfType<MonoBehaviour>());
			foreach (MonoBehaviour s in scripts.FindAll(s => !s.iniciado))
			{
				s.iniciado = true; // Start uma vez, antes do primeiro Update
				Chamar(s, "Start");
			}
			foreach (MonoBehaviour s in scripts)
				if (Vivo(s))
					Chamar(s, "Update");
			foreach (Coroutine c in corrotinas.ToArray())
				if (!c.fim && Vivo(c.dono) && c.Pronta())
					c.Avancar();
			corrotinas.RemoveAll(c => c.fim || !Vivo(c.dono));
			Input.teclas.Clear();
		}

		private static bool Vivo(MonoBehaviour s)
		{
			return s.gameObject.activeSelf && objetos.Contains(s.gameObject);
		}

		// chama o metodo de nome 'metodo' no script, como o Unity faz com as mensagens
		internal static void Chamar(Component c, string metodo, object valor = null)
		{
			MethodInfo m = c.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { valor });
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException); // como no Unity, o erro de um script vai para o log e o jogo segue
			}
		}
	}
}
