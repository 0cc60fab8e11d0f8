/*
 * Small checks on core helpers: the windowed average, event lists that change while firing,
 * endpoint argument checks and equality, the exclusive range test, the drifting test mover, and
 * the game manager's quit request.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class CoreTests
{
	[Fact]
	public void IntegralAveragesOverItsWindow()
	{
		Integral _Integral = new Integral(3);
		Assert.Equal(0, _Integral.Average);
		foreach (float _V in new float[] { 1, 2, 3, 4 }) _Integral.Add(_V);
		// A window of three keeps 2, 3 and 4 once 1 drops out: (2 + 3 + 4) / 3 = 3.
		Assert.Equal(3, _Integral.Average);
		Assert.Equal(0, new Integral(0).Average);
	}

	[Fact]
	public void CustomEventListFiresASnapshotWhileHandlersChange()
	{
		CustomEventList<int> _List = new CustomEventList<int>();
		int _Calls = 0;
		Action<int> _Once = null;
		_Once = v => { _Calls += v; _List.Event -= _Once; };
		_List.Event += _Once;
		_List.Event += _Once;
		_List.Event += v => _List.Event += w => _Calls += 100;
		// Both _Once entries in the snapshot run (total 2) and each removes one; the handler added
		// during the call does not fire until the next call, which adds 100 for 102.
		_List.InvokeEvent(1);
		Assert.Equal(2, _Calls);
		_List.InvokeEvent(1);
		Assert.Equal(102, _Calls);
	}

	[Fact]
	public void DnsEndPointChecksItsArguments()
	{
		Assert.Throws<ArgumentNullException>(() => new DnsEndPoint(null, 80));
		Assert.Throws<ArgumentException>(() => new DnsEndPoint(string.Empty, 80));
		Assert.Throws<ArgumentOutOfRangeException>(() => new DnsEndPoint("host", 65536));
		Assert.Throws<ArgumentException>(() => new DnsEndPoint("host", 80, AddressFamily.Unix));
		DnsEndPoint _End = new DnsEndPoint("example.com", 0, AddressFamily.InterNetwork);
		Assert.Equal("InterNetwork/example.com:0", _End.ToString());
		Assert.Equal(_End, new DnsEndPoint("example.com", 0, AddressFamily.InterNetwork));
		// Host names compare case-sensitively, so changing the case makes the endpoints unequal.
		Assert.NotEqual(_End, new DnsEndPoint("EXAMPLE.com", 0, AddressFamily.InterNetwork));
	}

	[Fact]
	public void ComparableRangeExcludesItsBounds()
	{
		Assert.True(5.InRange(1, 10));
		Assert.False(1.InRange(1, 10));
		Assert.False(10.InRange(1, 10));
	}

	[Fact]
	public void TestMoveDriftsOverFrames()
	{
		EngineDriver.Reset();
		GameObject _Go = new GameObject("mover");
		_Go.AddComponent<TestMove>();
		Assert.Equal(Vector3.zero, _Go.transform.position);
		EngineDriver.Run(10);
		float _T = Time.time;
		// The mover's position depends on Time.time alone, so it is recomputed from the time after
		// ten frames.
		Assert.Equal(new Vector3(Mathf.Sin(_T * 0.5f) * 0.3f, 4f + Mathf.Sin(_T) * 2f, -1f + Mathf.Sin(_T * 0.2f) * 0.3f), _Go.transform.position);
		Assert.NotEqual(Vector3.zero, _Go.transform.eulerAngles);
	}

	[Fact]
	public void GameManagerStartsAndQuits()
	{
		TestSetup.StartGame();
		Assert.NotNull(GameManager.instance);
		GameManager.ApplicationQuit();
		Assert.True(EngineDriver.QuitRequested);
	}
}
