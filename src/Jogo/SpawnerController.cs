using UnityEngine;

namespace Jogo
{
	public class SpawnerController : MonoBehaviour
	{
		public static int dificuldade = 4; //quantas cores de livro; o menu escolhe 4, 5 ou 7
		private float tempo;

		// Update is called once per frame
		void Update()
		{
			tempo += Time.deltaTime;
			if (tempo >= 2) //um livro a cada 2 segundos
			{
				// Subtracting keeps the leftover time, so the 2-second rhythm does not drift with
				// frame size.
				tempo -= 2;
				// Range excludes max, so the digit runs from 0 to dificuldade - 1.
				GameObject livro = new GameObject("Livro" + Random.Range(0, dificuldade)); //o digito no nome e a cor
				livro.transform.position = transform.position;
				livro.AddComponent<bookSpawn>();
				livro.AddComponent<Collider>();
			}
		}
	}
}
