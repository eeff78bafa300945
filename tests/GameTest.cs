/*
 * Base class for every test class. Each test gets a new temporary working folder, so it starts
 * with no save file, and the host and engine are reset. Dispose resets the engine, returns to the
 * previous folder and deletes the temporary one. Tests run one at a time because the working
 * directory, Console.Out and the game's static state are shared by the whole process.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 各テストの共通部分: 新しい作業フォルダ（DataSave は「save」をそこに書く）、エンジンとセーブデータの初期化、ホストのコマンド
public abstract class GameTest : IDisposable
{
	private readonly string _oldDir = Directory.GetCurrentDirectory();
	private readonly string _dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(_dir);
		Directory.SetCurrentDirectory(_dir);
		Example.Host.Init();
		Engine.Reset();
		DataSave.deleteSaveData();
	}

	// ホストのコマンドを順に実行し、表示された内容を返す
	protected static string Run(params string[] lines)
	{
		TextWriter old = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		// Console output is redirected only while the commands run, and finally restores it even
		// if a command throws.
		try { foreach (string line in lines) Example.Host.Command(line); }
		finally { Console.SetOut(old); }
		return output.ToString();
	}

	public void Dispose()
	{
		Engine.Reset();
		Directory.SetCurrentDirectory(_oldDir);
		Directory.Delete(_dir, true);
	}
}
