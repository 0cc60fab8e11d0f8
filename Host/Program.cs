// The short host example: does the engine's part for the first scene. It starts the stand-in servers on loopback,
// creates the GameManager object and runs frames until the program quits or the limit passes.
// Usage: dotnet run --project Host -- [frames] [--seconds S] [--input SCRIPT] (see InputScript.cs)
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] _Args)
	{
		int _Frames = 300;
		double _Seconds = double.MaxValue;
		InputScript _Input = null;
		for (int i = 0; i < _Args.Length; i++)
		{
			if (_Args[i] == "--input") _Input = new InputScript(_Args[++i]);
			else if (_Args[i] == "--seconds") _Seconds = double.Parse(_Args[++i], System.Globalization.CultureInfo.InvariantCulture);
			else _Frames = int.Parse(_Args[i]);
		}

		Servers.StandInServers.StartAll();
		new GameObject("GameManager").AddComponent<GameManager>();

		Stopwatch _Watch = Stopwatch.StartNew();
		int _Frame = 0;
		while (!EngineDriver.QuitRequested && _Frame < _Frames && _Watch.Elapsed.TotalSeconds < _Seconds)
		{
			if (_Input != null) _Input.Feed(_Frame);
			EngineDriver.Step();
			_Frame++;
			Thread.Sleep((int)(EngineDriver.FrameStep * 1000));
		}
		Console.WriteLine("Host: stopped after " + _Frame + " frames" + (EngineDriver.QuitRequested ? " (quit)" : string.Empty));
		return 0;
	}
}
