/*
 * Each frame, moves this object onto whichever difficulty button (facil, medio or dificil) matches
 * SpawnerController.dificuldade, marking the current choice.
 */
using UnityEngine;

namespace Jogo
{
	public class seletor : MonoBehaviour
	{
		private Vector3 facilPos, medioPos, dificilPos;

		// Use this for initialization
		void Start()
		{
			facilPos = GameObject.Find("facil").transform.position;
			medioPos = GameObject.Find("medio").transform.position;
			dificilPos = GameObject.Find("dificil").transform.position;
		}

		// Update is called once per frame
		void Update()
		{
			// A value of 4 selects facil and 5 selects medio; any other value, such as the 7 that
			// dificil sets, selects dificil.
			if (SpawnerController.dificuldade == 4)
				transform.position = facilPos;
			else if (SpawnerController.dificuldade == 5)
				transform.position = medioPos;
			else
				transform.position = dificilPos;
		}
	}
}
