namespace Jogo
{
	//Pilha de tamanho fixo, a de Estruturas de Dados
	public class Pilha<T>
	{
		private T[] itens;
		private int topo = -1; //indice do ultimo empilhado

		public Pilha(int tamanho)
		{
			itens = new T[tamanho];
		}

		/// <summary>
		/// On a full stack the item is dropped without error.
		/// </summary>
		public void Empilhar(T item)
		{
			if (!PilhaCheia())
				itens[++topo] = item;
		}

		/// <summary>
		/// On an empty stack this gives default(T), which is null for references.
		/// </summary>
		public T Desempilhar()
		{
			if (PilhaVazia())
				return default(T);
			return itens[topo--];
		}

		public bool PilhaCheia()
		{
			return topo == itens.Length - 1;
		}

		public bool PilhaVazia()
		{
			return topo == -1;
		}
	}
}
