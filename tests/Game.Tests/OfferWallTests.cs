/*
 * Checks that the offer SDK signs its session and fetch requests, parses the offers the server
 * returns, and reports failure both for an empty offer list and for an unreachable host. Sign
 * recomputes the expected signature so it can be compared with the one each request carried.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Miravel;
using Servers;
using UnityEngine;
using Xunit;

public class OfferWallTests
{
	/// <summary>The signature the server expects: sha1 hex of the secret then each key and value, keys sorted.</summary>
	private static string Sign(string _Secret, Dictionary<string, string> _Query)
	{
		// The secret parameter is left out of what is hashed.
		List<string> _Keys = _Query.Keys.Where(k => k != "secret").ToList();
		// Sorting makes the hash independent of query order: {uid=42, limit=10} hashes the secret
		// followed by "limit10uid42".
		_Keys.Sort();
		return Convert.ToHexString(SHA1.HashData(Encoding.ASCII.GetBytes(_Secret + string.Concat(_Keys.Select(k => k + _Query[k]))))).ToLowerInvariant();
	}

	private static OfferWallItem[] Fetch(out bool _Failed)
	{
		OfferWallItem[] _Items = null;
		bool _Fail = false;
		// GetOffers answers through one of two callbacks; the wait below ends when either one has
		// fired.
		MiravelSDK.GetOffers(i => _Items = i, () => _Fail = true);
		Assert.True(EngineDriver.RunUntil(() => _Items != null || _Fail));
		_Failed = _Fail;
		return _Items;
	}

	[Fact]
	public void SessionAndOffersGoSignedToTheServer()
	{
		TestSetup.StartGame();
		Prime31.AbstractManager.initialize(typeof(MiravelSDK));
		OfferWallServer _Server = StandInServers.OfferWall;
		MiravelSDK.StartSession("app7", "s3cret");
		MiravelSDK.SetUserId("42");
		OfferWallItem[] _Items = Fetch(out bool _Failed);
		Assert.False(_Failed);
		Assert.Equal(new[] { "Word Quest", "Tile Match" }, _Items.Select(i => i.Name));
		Assert.Equal("Find all the words", _Items[0].Description);
		Assert.True(_Items[0].IsFree && _Items[1].IsStimulated);
		Assert.Equal(3, _Items[1].Payout);
		Assert.Equal(1.5, _Items[0].Payout);
		Assert.EndsWith("app_id=app7&uid=42", _Items[1].ClickUrl);

		Assert.True(EngineDriver.RunUntil(() => _Server.Requests.Count(r => r.Key == "/session") > 0));
		Dictionary<string, string> _Session = _Server.Requests.Last(r => r.Key == "/session").Value;
		Dictionary<string, string> _Query = _Server.Requests.Last(r => r.Key == "/fetch").Value;
		Assert.Equal(Sign("s3cret", _Session), _Session["secret"]);
		Assert.Equal(Sign("s3cret", _Query), _Query["secret"]);
		Assert.Equal("42", _Query["uid"]);
		Assert.Equal("10", _Query["limit"]);
		Assert.Equal("02:00:00:00:00:00", _Query["mac_addr"]);
		Assert.Equal(HWUtils.getLanguageCode(), _Query["locale"]);

		List<Dictionary<string, object>> _Offers = _Server.Offers.ToList();
		// The offers are put back in finally so that a failed assertion does not leave the shared
		// server empty for other tests.
		_Server.Offers.Clear();
		try
		{
			Assert.Null(Fetch(out _Failed));
			Assert.True(_Failed);
		}
		finally
		{
			_Server.Offers.AddRange(_Offers);
		}
		// Mapping the host to a free port with nothing listening makes the request fail to
		// connect.
		StandInServers.MapHost("workers.offers.example", "127.0.0.1:" + HttpStandIn.FreePort());
		try
		{
			Assert.Null(Fetch(out _Failed));
			Assert.True(_Failed);
		}
		finally
		{
			// The host is restored in finally for the same reason the offers are.
			StandInServers.MapHost("workers.offers.example", _Server.Address);
		}
	}
}
