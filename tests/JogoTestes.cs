using System.Linq;
using UnityEngine;
using Jogo;
using Xunit;

// cada teste joga nas cenas que o example constroi, com as linhas que o jogador digita
public class JogoTestes
{
	private string tela;

	public JogoTestes()
	{
		// xUnit builds a new instance per test, so every test starts from a freshly built menu
		// scene.
		Hospedeiro.Iniciar();
	}

	private string Fazer(params string[] linhas)
	{
		foreach (string linha in linhas)
			tela = Hospedeiro.Executar(linha);
		return tela;
	}

	// os livros que caem (na posicao do Spawner), do mais velho ao mais novo
	private string[] Caindo()
	{
		// Nothing moves falling books in this host, so they stay at 3,8. The objects list keeps
		// creation order, oldest first.
		return tela.Split(" | ").Where(i => i.EndsWith(" 3,8")).Select(i => i.Split(' ')[0]).ToArray();
	}

	// as cores dos livros que caem, da mais comum a menos comum
	private string[] Cores()
	{
		return Caindo().GroupBy(l => l).OrderByDescending(g => g.Count()).Select(g => g.Key).ToArray();
	}

	private void Guardar(int coluna, params string[] livros)
	{
		// Guardar touches the column, picks each book, presses Space, then waits 2 s. That wait
		// also spawns one more book.
		Fazer("touch Player Cube" + coluna);
		foreach (string livro in livros)
			Fazer("touch Player " + livro);
		Fazer("key Space", "wait 2", "leave Player Cube" + coluna);
	}

	[Fact]
	public void DificuldadeMoveOSeletor()
	{
		Assert.Equal("seletor 0,3", Fazer("click medio"));
		Assert.Equal(5, SpawnerController.dificuldade);
		Assert.StartsWith("nao entendi", Fazer("click nada"));
		Assert.Equal("seletor 0,4", Fazer("click dificil"));
		Assert.Equal(7, SpawnerController.dificuldade);
		Assert.Equal("seletor 0,2", Fazer("click facil"));
		Assert.Equal(4, SpawnerController.dificuldade);
	}

	[Fact]
	public void ComecarMostraUmJogoNovo()
	{
		// 5.9 is the starting score and the only text on a new game screen.
		Assert.Equal("Pontos: 5.9", Fazer("click comecar"));
	}

	[Fact]
	public void MenuVoltaAoMenu()
	{
		Assert.StartsWith("seletor", Fazer("click comecar", "click menu"));
	}

	[Fact]
	public void EscapeSai()
	{
		Fazer("click comecar", "key Escape");
		Assert.True(Application.saiu);
	}

	[Fact]
	public void DificuldadeDaAsCoresDosLivros()
	{
		Fazer("click facil", "click comecar", "wait 60");
		// l[5] is the digit after "Livro", its color. The easy level has 4 colors, so it is '0' to
		// '3'. 60 s gives 30 books.
		Assert.All(Caindo(), l => Assert.InRange(l[5], '0', '3'));
		Fazer("click menu", "click dificil", "click comecar", "wait 60");
		Assert.All(Caindo(), l => Assert.InRange(l[5], '0', '6'));
		Assert.Contains(Caindo(), l => l[5] > '3');
	}

	[Fact]
	public void UmLivroACada2Segundos()
	{
		// 1.9 s is 95 frames, before the first book at 2 s; 0.2 s more passes it.
		Fazer("click comecar", "wait 1.9");
		Assert.Empty(Caindo());
		Fazer("wait 0.2");
		Assert.Single(Caindo());
		Fazer("wait 2");
		Assert.Equal(2, Caindo().Length);
	}

	[Fact]
	public void MochilaPegaSeisEmOrdem()
	{
		// 14.1 s gives 7 books. The test expects six in the backpack at y 0 to 5, with the seventh
		// left falling.
		Fazer("click comecar", "wait 14.1");
		string[] livros = Caindo();
		foreach (string livro in livros)
			Fazer("touch Player " + livro);
		for (int i = 0; i < 6; i++)
			Assert.Contains("Mochila" + livros[i] + " 7," + i, tela);
		Assert.Equal(new[] { livros[6] }, Caindo());
	}

	[Fact]
	public void LivroNoChaoTiraPontos()
	{
		Fazer("click comecar", "wait 2");
		// Score goes from 5.9 to 5.5. PontosDown shows only until the coroutine clears it.
		Assert.Equal("Pontos: 5.5 | PontosDown: -0.4", Fazer("touch Chao " + Caindo()[0]));
		Assert.Equal("Pontos: 5.5", Fazer("wait 1"));
	}

	[Fact]
	public void EspacoGuardaAMochilaNaColuna()
	{
		Fazer("click comecar", "wait 6.1");
		string[] livros = Caindo();
		Guardar(2, livros[0], livros[1]);
		// The last book picked ends at row 0, the first one on top, because the backpack is
		// unloaded as a stack.
		Assert.Contains(livros[1] + " 2,0", tela);
		Assert.Contains(livros[0] + " 2,1", tela);
		Assert.DoesNotContain("Mochila", tela);
		Fazer("touch Player " + livros[2], "key Space", "wait 1");
		Assert.Contains("Mochila" + livros[2] + " 7,0", tela);
	}

	[Fact]
	public void TresIguaisSomemEAQuedaFazCombo()
	{
		// Cores orders colors by frequency, so the colors used below have the most falling copies.
		Fazer("click facil", "click comecar", "wait 120.1");
		string[] cores = Cores();
		string a = cores[0], b = cores[1], c = cores[2], d = cores[3];
		Guardar(0, d);
		Guardar(1, a, b, a);
		Guardar(2, b, a);
		// o segundo espaço chega durante a espera do acerto e nao conta
		Fazer("touch Player Cube3", "touch Player " + b, "touch Player " + c, "key Space", "wait 0.6", "key Space");
		// d em 0,0 fica; os tres b somem (+1.5); o a de 1,2 cai em 1,1 e os tres a somem em combo (x2, +1.5 mostrado, 3.0 contado)
		bool combo = false;
		for (int i = 0; i < 24; i++)
			combo |= Fazer("wait 0.25").Contains("Combo: x2 | PontosUp: +1.5");
		Assert.True(combo);
		Assert.StartsWith("Pontos: 10.4 |", tela);
		// i[^3] is the column digit of "x,y", so the order is by column.
		Assert.Equal(new[] { d + " 0,0", c + " 3,0" }, tela.Split(" | ").Where(i => i.StartsWith("Livro") && !i.EndsWith(" 3,8")).OrderBy(i => i[^3]));
		// um acerto que derruba sem novo acerto fecha a sequencia: o do espaço seguinte nao e combo
		Guardar(4, b, a, a, a);
		Fazer("wait 1");
		Guardar(5, a, a, a);
		Assert.StartsWith("Pontos: 13.4 |", Fazer("wait 3"));
	}

	[Fact]
	public void EstanteCheiaPerde()
	{
		// 300 s gives 150 falling books to fill 36 slots from two colors.
		Fazer("click facil", "click comecar", "wait 300");
		string[] cores = Cores();
		for (int c = 0; c < 6; c++) // xadrez de duas cores: nenhum livro toca outro da mesma cor
			Guardar(c, Enumerable.Range(0, 6).Select(l => cores[(c + 5 - l) % 2]).ToArray());
		// 6 columns × 6 rows is a full shelf.
		Assert.Equal(36, tela.Split(" | ").Count(i => i.StartsWith("Livro") && !i.EndsWith(" 3,8")));
		Assert.Contains("Perdeu", Fazer("wait 5"));
		Fazer("click menu", "click comecar", "wait 2.1");
		Assert.Single(Caindo());
	}

	[Fact]
	public void PerderEUmaTeclaComecaDeNovoComMochilaVazia()
	{
		// 34.1 s gives 17 books: two go to the backpack and 15 to the floor.
		Fazer("click comecar", "wait 34.1");
		string[] livros = Caindo();
		Fazer("touch Player " + livros[0], "touch Player " + livros[1]);
		foreach (string livro in livros.Skip(2))
			Fazer("touch Chao " + livro); // 15 perdidos: 5.9 - 6.0 < 0
		Assert.DoesNotContain("Perdeu", tela);
		Assert.Contains("Perdeu", Fazer("wait 5"));
		// Return restarts at the starting score.
		Assert.Equal("Pontos: 5.9", Fazer("key Return"));
		Fazer("wait 2");
		Fazer("touch Player " + Caindo()[0]);
		// The new copy is at 7,0, so the backpack was emptied by the restart.
		Assert.Matches(@"^Pontos: 5.9 \| MochilaLivro\d 7,0$", tela);
		Fazer("touch Player Cube4", "key Space", "wait 1");
		Assert.Matches(@"^Pontos: 5.9 \| Livro\d 4,0$", tela);
	}
}
