// O inicio do jogo: hospedeiro de console que faz a parte do motor Unity e nada mais.
// Constroi as duas cenas com os objetos que os scripts procuram pelo nome, transforma as linhas digitadas
// em cliques, teclas e contatos (a parte da fisica), roda os quadros e mostra o que a tela mostra.
using System;
using System.Collections.Generic;
using UnityEngine;
using Jogo;

public static class Hospedeiro
{
	const float Passo = 0.02f; //um quadro, em segundos
	const string Uso = "comandos: click NOME | key TECLA | touch A B | leave A B | wait SEGUNDOS";

	static void Main()
	{
		Console.WriteLine(Iniciar());
		string linha;
		// Application.saiu is tested before ReadLine, so after Escape the loop ends without
		// waiting for another line.
		while (!Application.saiu && (linha = Console.ReadLine()) != null)
			Console.WriteLine(Executar(linha));
	}

	public static string Iniciar()
	{
		Motor.Iniciar(Construir);
		// Rodar keeps going while a scene is requested, so this one frame also builds scene 0
		// before the screen is read.
		return Rodar(1);
	}

	// as cenas: 0 o menu, 1 o jogo
	static void Construir(int cena)
	{
		if (cena == 0)
		{
			Objeto("comecar", 0, 0).AddComponent<comecar>();
			Objeto("facil", 0, 2).AddComponent<facil>();
			Objeto("medio", 0, 3).AddComponent<medio>();
			Objeto("dificil", 0, 4).AddComponent<dificil>();
			Objeto("seletor", 0, 0).AddComponent<seletor>();
			return;
		}
		Objeto("Estante", 0, 0);
		for (int c = 0; c < 6; c++)
		{
			// Column c has its collider at x = c and slots at x = c, y = row; for example
			// "23estante" is column 2, row 3.
			Objeto("Cube" + c, c, 0).AddComponent<Collider>(); //colisor da coluna c
			for (int l = 0; l < 6; l++)
				Objeto(c + "" + l + "estante", c, l);
		}
		foreach (string texto in new[] { "Pontos", "Combo", "PontosUp", "PontosDown" })
			Objeto(texto, 0, 0).AddComponent<TextMesh>();
		Objeto("Perdeu", 0, 0);
		Objeto("Chao", 0, -1).AddComponent<Collider>();
		Objeto("menu", 0, 0).AddComponent<menu>();
		// The tests find falling books by this position, printed as "3,8".
		Objeto("Spawner", 3, 8).AddComponent<SpawnerController>();
		GameObject jogador = Objeto("Player", 0, 0);
		jogador.AddComponent<Collider>();
		jogador.AddComponent<mainGameScript>();
	}

	static GameObject Objeto(string nome, float x, float y)
	{
		GameObject o = new GameObject(nome);
		o.transform.position = new Vector3(x, y, 0);
		return o;
	}

	public static string Executar(string linha)
	{
		// An empty line leaves p empty, so p[0] throws and falls into the catch. A bad key, number
		// or name does the same.
		string[] p = linha.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (p[0])
			{
				case "click":
					Achar(p[1]).SendMessage("OnMouseDown");
					break;
				case "key":
					Input.teclas.Add(Enum.Parse<KeyCode>(p[1]));
					break;
				case "touch":
				case "leave":
					GameObject a = Achar(p[1]), b = Achar(p[2]);
					string mensagem = p[0] == "touch" ? "OnTriggerEnter" : "OnTriggerExit";
					// Both sides get the message, each with the other's Collider. The argument is
					// null when the other object has no Collider.
					a.SendMessage(mensagem, b.GetComponent<Collider>());
					b.SendMessage(mensagem, a.GetComponent<Collider>());
					break;
				case "wait":
					// Seconds become 0.02 s frames; "wait 2" runs 100 frames.
					return Rodar((int)Math.Round(float.Parse(p[1]) / Passo));
				default:
					return Uso;
			}
		}
		catch (Exception)
		{
			return "nao entendi '" + linha + "'; " + Uso;
		}
		// Every other command runs one frame. That frame also clears the keys just pressed.
		return Rodar(1);
	}

	// o objeto ativo com esse nome; os livros na estante nao tocam em nada
	static GameObject Achar(string nome)
	{
		// parent == null skips books already placed on the shelf, since SeekEstante gives them a
		// parent.
		return Motor.objetos.Find(o => o.activeSelf && o.name == nome && o.transform.parent == null)
			?? throw new ArgumentException(nome);
	}

	// roda os quadros, e mais ate a cena pedida estar construida; devolve a tela
	static string Rodar(int quadros)
	{
		// A LoadLevel made in the last counted frame still gets built before the screen is
		// returned.
		for (int i = 0; i < quadros || Motor.cenaPedida >= 0; i++)
			Motor.Quadro(Passo);
		List<string> tela = new List<string>();
		foreach (GameObject o in Motor.objetos.FindAll(o => o.activeSelf))
		{
			TextMesh t = o.GetComponent<TextMesh>();
			// Text is preferred. Books (including "Mochila" copies) and the seletor show x,y, so a
			// 0 position prints as "0,3".
			if (!string.IsNullOrEmpty(t?.text))
				tela.Add(o.name + ": " + t.text);
			else if (o.name.Contains("Livro") || o.name == "seletor")
				tela.Add(o.name + " " + o.transform.position.x + "," + o.transform.position.y);
			else if (o.name == "Perdeu")
				tela.Add(o.name);
		}
		return string.Join(" | ", tela);
	}
}
