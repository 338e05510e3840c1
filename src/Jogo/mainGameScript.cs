using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Jogo
{
	/// <summary>
	/// Runs one round: moves books from the backpack stack into the shelf column the player
	/// touches, clears groups of three or more same-colour books, and ends the round when the shelf
	/// fills or points go negative.
	/// </summary>
	public class mainGameScript : MonoBehaviour 
	{
		private GameObject colunaEstanteAtual;
		private Transform estante;
		private TextMesh pontos;
		private TextMesh comboText;
		private TextMesh pontosUpText;
		private static TextMesh pontosDownText;

        public static decimal pontosValor; //pontos controlados 
		private int combo;
		private decimal pontosUp;
		private decimal valorLivro = 0.5m;

		public static bool flagMochilaCheia = false; 
		private bool perdeu;
		private GameObject perdeuConjunto;
		private float timer = 0; //controla a frequencia de desempilhamento da estante
		private bool desempilhando = false; //impede outro desempilhamento enquanto a adjacencia ainda é verificada

		/// <summary>
		/// Indexed [column, row]; row 0 is the bottom, since books are placed and fall toward row
		/// 0.
		/// </summary>
		GameObject[,] estanteMatriz = new GameObject[6,6]; //cria uma matriz de tamanho 6x6

		public static Pilha<GameObject> pilhaMochila = new Pilha<GameObject>(6); //conecta a Pilha de C# com a Pilha de Estruturas de Dados. O parametro é o tamanho, tem que ser o mesmo da MochilaScript
		/// <summary>
		/// Popped together with pilhaMochila, one for one, so both must always hold the same number
		/// of items.
		/// </summary>
		public static Pilha<GameObject> pilhaAuxUI = new Pilha<GameObject>(6); //Pilha Auxiliar para controlar a UI

		//Coroutine para tirar pontos
		public static IEnumerator PontosDown(decimal p) 
		{
            pontosDownText.text = "-0.4";
            pontosValor+= p;
 			yield return new WaitForSeconds(1);
            pontosDownText.text = string.Empty;
        }
		//Coroutine para fazer aparecer pontos ganhos
		public IEnumerator PontosUp(decimal p) 
		{
            pontosUpText.text = "+" + p;
 			yield return new WaitForSeconds(1);
            pontosUpText.text = string.Empty;
        }
		//Coroutine para aparecer o cobo
		public IEnumerator Combo(decimal p) 
		{
            comboText.text = "x" + p;
 			yield return new WaitForSeconds(1);
            comboText.text = string.Empty;
        }

		// Use this for initialization
		void Start () 
		{
			estante = GameObject.Find ("Estante").transform;
			pontos = GameObject.Find ("Pontos").GetComponent<TextMesh>();
			comboText = GameObject.Find ("Combo").GetComponent<TextMesh>();
			pontosUpText = GameObject.Find ("PontosUp").GetComponent<TextMesh>();
			pontosDownText = GameObject.Find ("PontosDown").GetComponent<TextMesh>();
			perdeuConjunto = GameObject.Find ("Perdeu");
			perdeuConjunto.SetActive(false);
			pontosDownText.text = string.Empty;
			pontosUpText.text = string.Empty;
			comboText.text = string.Empty;
			// These statics outlive scene reloads, so every round resets them here.
			pontosValor = 5.9m;
			pilhaMochila = new Pilha<GameObject>(6); //cada jogo comeca com a mochila vazia
			pilhaAuxUI = new Pilha<GameObject>(6);
			// Keeps the UI stack counter in step with the emptied stacks.
			bookSpawn.topoPilhaAtual = 0;
			Time.timeScale = 1f; //quem perdeu e voltou pelo menu tambem joga com o tempo normal
		}
		
		// Update is called once per frame
		void Update () 
		{
			// Advances 2 per second, so a space press is accepted at most about every half second.
			if (timer < 1)
				timer += 2 * Time.deltaTime; //cronometra para poder evitar chamadas de desempilhar enquanto adjacencia ainda é verificada
			
			if (timer >= 1 && !desempilhando && Input.GetKeyDown(KeyCode.Space) && colunaEstanteAtual != null) 
			{
				timer = 0;
				desempilhando = true;
				StartCoroutine (CoDesempilha());
			}

			if (Input.GetKeyDown (KeyCode.Escape))
				Application.Quit ();

			flagMochilaCheia = pilhaMochila.PilhaCheia ();

			if (pontosValor >= 0.00m) {
				pontos.text = decimal.Round (pontosValor, 1, System.MidpointRounding.AwayFromZero).ToString (); //Round serve para exibir os pontos com apenas 1 casa decimal
 
				// The round is lost when no shelf cell is empty.
				bool p = true; //p = perdeu
				for (int i = 0; i < 6; i++) {
					for (int j = 0; j < 6; j++) {
						if (estanteMatriz [i, j] == null) {
							p = false;
						}
					}
				}
				perdeu = p;
			} else {
				// Negative points also lose the round.
				perdeu = true;
			}

			if (perdeu) 
			{
                // Slows time gradually to a stop before showing the loss screen; any key then
                // restores normal time and reloads scene 1.
                if (Time.timeScale > 0.05f)
				    Time.timeScale -= Time.deltaTime;
                else {
                    Time.timeScale = 0f;
				    perdeuConjunto.SetActive (true);

				    if (Input.anyKeyDown)  {
                        Time.timeScale = 1f;
					    Application.LoadLevel (1);
                    }
				}
			} 
			
		}

		//Coroutine que controla o desempilhamento na estante. Ela é chamada quando o jogador aperta espaço
		IEnumerator CoDesempilha()
		{
			// Character 4 of the column collider's name must be a digit: '3' - 48 gives column 3.
			int coluna = colunaEstanteAtual.name[4] - 48; //converte a referencia da coluna GameObject para INT
			int linha; 

			// Fills empty cells bottom-up, one book each, until the backpack is empty or all six
			// rows are scanned.
			for (linha = 0; linha < 6 && !pilhaMochila.PilhaVazia(); linha++) {
				if (estanteMatriz[coluna, linha] == null) { //se posição da estante estiver vazia
					
					yield return new WaitForSeconds(.075f); //dar um delay

					GameObject livroAux = pilhaAuxUI.Desempilhar(); //desempilha da pilha auxiliar e seta caro para deletar na céna
					Destroy (livroAux); 
					bookSpawn.topoPilhaAtual--; //ajeita UI

					// Target names are column then row, e.g. column 2, row 3 gives "23estante".
					GameObject target = GameObject.Find (coluna + "" + linha + "estante");  //define seu objetivo como  a posição vazia na estante
					GameObject livro; 
					livro = pilhaMochila.Desempilhar (); 

					estanteMatriz [coluna, linha] = livro; 
					livro.GetComponent<bookSpawn> ().SeekEstante (target,estante);
				}
			}

			combo = 0; //cada espaço comeca uma nova sequencia de combos
			// The flag clears only after every chained clear and fall has finished, so a new space
			// press cannot start mid-chain.
			yield return StartCoroutine (this.TrataAdjacencia ());
			desempilhando = false;
		}

		void OnTriggerEnter(Collider col)
		{
			if(col.name.Substring(0,4) == "Cube") //está no colisor da estante
				colunaEstanteAtual = col.gameObject; //captura a coluna atual de aturação
		}

		void OnTriggerExit(Collider col)
		{
			if(col.name.Substring(0,4) == "Cube")
				colunaEstanteAtual = null;
		}

		//Coroutine para verificar se existem itens adjacentes na estante de mesma cor
		IEnumerator TrataAdjacencia() 
		{
			List<int[]> adj = new List<int[]> ();

			for (int i = 0; i < 6; i++){
				for (int j = 0; j < 6; j++) { //percorre a matriz de estante verificando se a posição não é nula
					if (this.estanteMatriz [i, j] != null) {
						// Character 5 of the book's name must be its colour digit; Adjacentes
						// compares colours the same way.
						int cor = estanteMatriz [i, j].name [5] - 48; //converte o nome da cor GameObject para INT

						Adjacentes (i, j, cor, ref adj); 

						if (adj.Count > 2) { //ao verificar que existem mais que 3 itens de mesma cor...

							yield return new WaitForSeconds(1.5f);

							//combo
							combo++;
							// Combo text appears only from the second clear of one press onward.
							if (combo > 1)
								StartCoroutine (this.Combo (combo));
							
							//pontos up
							pontosUp = valorLivro * adj.Count;
							StartCoroutine (this.PontosUp (pontosUp));
							// Example: 4 books at 0.5 give 2; the popup shows +2, but with combo 2
							// the score gains 4.
							pontosUp *= combo; //calcula os pontos ganhos com combo
							pontosValor += pontosUp;

							foreach (int[] a in adj) { //matando todos os livros de mesma cor
								yield return StartCoroutine (estanteMatriz [a [0], a [1]].GetComponent<bookSpawn> ().setAcerto());
								estanteMatriz [a [0], a [1]] = null; //garante que a posição na estante esteja vazia
							}

							yield return StartCoroutine (this.DescerLivros ()); //so desce livros depois de um acerto, senao o combo seria zerado
						}

						// Reset so each cell starts a fresh group; cleared cells are null and are
						// skipped.
						adj = new List<int[]> ();
					}
				}
			}
				
			yield return 0;
		}

		//Coroutine para descer os itens na estante
		IEnumerator DescerLivros() 
		{
			// Each column is scanned bottom-up, so the cells below are already settled when a book
			// drops.
			bool desceuLivro = false;
			for (int col = 0; col < 6; col++) {
				for (int lin = 1; lin < 6; lin++) {
					if (estanteMatriz [col, lin] != null) {
						int linAux = lin;

						while (linAux > 0 && estanteMatriz [col, linAux - 1] == null) { //enquanto a posição abaixo estiver vazia, desce para ela
							linAux--;
						}

						if (linAux != lin) { //se caiu, passa a referencia para a posição de baixo
							desceuLivro = true;
							GameObject target = GameObject.Find (col + "" + linAux + "estante");
							GameObject aux = estanteMatriz [col, lin];

							estanteMatriz [col, linAux] = aux;
							estanteMatriz [col, lin] = null;

							estanteMatriz [col, linAux].GetComponent<bookSpawn> ().SeekEstante (target, estante);
						}
					}
				}
				yield return 0;
			}
			
			// A fall may form new groups, so the adjacency check repeats and the combo keeps
			// growing; only a pass with no fall resets it.
			if (desceuLivro)
				yield return StartCoroutine(this.TrataAdjacencia ());
			else {
                pontosUp = 0;
                combo = 0;
            }
		}
		
		//Método recursivo para percorrer a matriz da estante e pegar as posições de mesma cor de um item
		void Adjacentes(int col, int lin, int cor, ref List<int[]> adj) 
		{
			//adiciona a primeira referencia do item adjacente
			int[] aux = new int[2];
			aux[0] = col;
			aux[1] = lin;
			adj.Add (aux);

			aux = new int[2];
			// col <= 4 keeps col + 1 within the six columns.
			if (col <= 4 && estanteMatriz [col + 1, lin] != null && estanteMatriz [col + 1, lin].name [5] - 48 == cor) { //se existe um item de mesma cor na posição ao lado

				aux [0] = col + 1;
				aux [1] = lin;

				bool r = false;
				foreach (int[] a in adj) {
					if (a [0] - aux [0] == 0 && a [1] - aux [1] == 0) //evita repetição nas referencias
						r = true;
				}

				if (!r)
					Adjacentes (aux [0], aux [1], cor, ref adj); //atribui a referencia e manda verificar se está rodeado de adjacentes
			}

			//abaixo, faz o mesmo para as outras direções

			if (col > 0 && estanteMatriz [col - 1, lin] != null && estanteMatriz [col - 1, lin].name [5] - 48 == cor) {

				aux [0] = col - 1;
				aux [1] = lin;

				bool r = false;
				foreach (int[] a in adj) {
					if (a [0] - aux [0] == 0 && a [1] - aux [1] == 0)
						r = true;
				}

				if (!r)
					Adjacentes (aux [0], aux [1], cor, ref adj);
			}

			if (lin <= 4 && estanteMatriz [col, lin + 1] != null) {
				if (estanteMatriz [col, lin + 1].name [5] - 48 == cor) {

					aux [0] = col;
					aux [1] = lin+1;

					bool r = false;
					foreach (int[] a in adj) {
						if (a [0] - aux [0] == 0 && a [1] - aux [1] == 0)
							r = true;
					}

					if (!r)
						Adjacentes (aux [0], aux [1], cor, ref adj);
				}
			}

			if (lin > 0 && estanteMatriz [col, lin - 1] != null && estanteMatriz [col, lin - 1].name [5] - 48 == cor) {

				aux [0] = col;
				aux [1] = lin - 1;

				bool r = false;
				foreach (int[] a in adj) {
					if (a [0] - aux [0] == 0 && a [1] - aux [1] == 0)
						r = true;
				}

				if (!r)
					Adjacentes (aux [0], aux [1], cor, ref adj);
			}
		}
	}
}
