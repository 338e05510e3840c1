using UnityEngine;

namespace Jogo
{
	/// <summary>
	/// Sets difficulty 7; seletor shows the hard marker for any value except 4 or 5.
	/// </summary>
	public class dificil : MonoBehaviour
	{
		// Use this for initialization
		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{

		}

		void OnMouseDown()  //assim que o jogador apertar o clicar no Menu, inicia-se a cena um (jogo)
		{
			SpawnerController.dificuldade = 7;
		}
	}
}
