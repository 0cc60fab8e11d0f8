// The host's input script: lines "FRAME ACTION ARGS" fed to the engine's Input at their frame.
// Actions: tap X Y (down at FRAME, up the frame after), down X Y, move X Y, up X Y, key NAME (a KeyCode), text WORDS.
// X and Y are screen pixels from the top-left, as the UI lays out; '#' starts a comment line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class InputScript
{
	private readonly List<KeyValuePair<int, Action>> m_Steps = new List<KeyValuePair<int, Action>>();

	public InputScript(string _Path)
	{
		foreach (string _Line in File.ReadAllLines(_Path))
		{
			string[] _P = _Line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (_P.Length < 2 || _P[0].StartsWith("#")) continue;
			int _Frame = int.Parse(_P[0]);
			string _Args = _P.Length > 2 ? _P[2] : string.Empty;
			switch (_P[1])
			{
				case "tap": Add(_Frame, () => Input.PointerDown(Point(_Args))); Add(_Frame + 1, () => Input.PointerUp(Point(_Args))); break;
				case "down": Add(_Frame, () => Input.PointerDown(Point(_Args))); break;
				case "move": Add(_Frame, () => Input.PointerMove(Point(_Args))); break;
				case "up": Add(_Frame, () => Input.PointerUp(Point(_Args))); break;
				case "key": Add(_Frame, () => Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), _Args))); break;
				case "text": Add(_Frame, () => Input.TypeText(_Args)); break;
				default: throw new FormatException("Input script: unknown action " + _P[1]);
			}
		}
	}

	private void Add(int _Frame, Action _Step) { m_Steps.Add(new KeyValuePair<int, Action>(_Frame, _Step)); }

	private static Vector2 Point(string _Args)
	{
		string[] _XY = _Args.Split(' ');
		return new Vector2(float.Parse(_XY[0], CultureInfo.InvariantCulture), Screen.height - float.Parse(_XY[1], CultureInfo.InvariantCulture));
	}

	/// <summary>Feeds the steps of the given frame (call before the frame runs).</summary>
	public void Feed(int _Frame)
	{
		foreach (KeyValuePair<int, Action> _Step in m_Steps) if (_Step.Key == _Frame) _Step.Value();
	}
}
