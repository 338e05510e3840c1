using System.Collections;
using UnityEngine;

namespace Jogo
{
	public class bookSpawn : MonoBehaviour
	{
		public static int topoPilhaAtual = 0; //altura no mostrador da mochila onde vai a copia do proximo livro pego

		void OnTriggerEnter(Collider col)
		{
			// With the backpack full, the book is not taken and keeps falling.
			if (col.name == "Player" && !mainGameScript.flagMochilaCheia) //pego pela mochila
			{
				mainGameScript.pilhaMochila.Empilhar(gameObject);
				GameObject copia = new GameObject("Mochila" + name); //outro nome, para nunca ser tomada por um livro caindo
				copia.transform.position = new Vector3(7, topoPilhaAtual, 0); //mostrador da mochila, ao lado da estante
				mainGameScript.pilhaAuxUI.Empilhar(copia);
				topoPilhaAtual++;
				// While inactive, Find, Achar, the screen and Update all skip it.
				gameObject.SetActive(false); //sai da tela ate ir para a estante
			}
			else if (col.name == "Chao") //perdido
			{
				// The coroutine runs on the player because this object is destroyed next, and a
				// destroyed owner's coroutines stop.
				GameObject.Find("Player").GetComponent<mainGameScript>().StartCoroutine(mainGameScript.PontosDown(-0.4m)); //no jogador: a corrotina de um livro destruido para
				Destroy(gameObject);
			}
		}

		//aparece na estante, na posicao do alvo
		public void SeekEstante(GameObject target, Transform estante)
		{
			gameObject.SetActive(true);
			// The parent marks it as shelved, so Achar no longer returns it for contacts.
			transform.parent = estante;
			transform.position = target.transform.position;
		}

		//Coroutine que tira da estante o livro que fez ponto
		public IEnumerator setAcerto()
		{
			yield return new WaitForSeconds(.1f);
			Destroy(gameObject);
		}
	}
}
