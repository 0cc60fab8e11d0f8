/*
 * Public entry point of the SDK. StartSession stores the app id and secret and sends a signed
 * session request. GetOffers sends a signed fetch request and reports the parsed offers through
 * callbacks. Both run Send as a coroutine on the instance assigned in Awake, so that component
 * must be awake before either call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Miravel;
using Prime31;

public class MiravelSDK : AbstractManager
{
	public static MiravelSDK instance;
	private static string m_Secret;
	
	static MiravelSDK()
	{
		m_Secret = string.Empty;
		AbstractManager.initialize(typeof(MiravelSDK));
	}
	
	void Awake()
	{
		instance = this;
	}
	
	public static void StartSession(string _appId, string _secret)
	{
		// Without both values nothing is stored or sent.
		if (string.IsNullOrEmpty(_appId) || string.IsNullOrEmpty(_secret))
			return;
		
		GenericParams.SetAppId(_appId);
		m_Secret = _secret;
		var _params = GenericParams.GenericParameters();
		// The signature covers every parameter present at this point and is added afterwards, so
		// the secret parameter is not part of its own hash.
		_params.Add(Constants.PARAM_SECRET, SecretCodeGenerator.GetRequestSignature(m_Secret, _params));
		var url = Constants.HOST + Constants.PORT + Constants.SESSION + GenericParams.UrlEncodeUTF8(_params);
		instance.StartCoroutine(Send(url, null, null));
	}
	
	public static void SetUserId(string _userId)
	{
		GenericParams.SetUserID(_userId);
	}
	
	public static void GetOffers(Action<OfferWallItem[]> _Success, Action _Fail)
	{
		var _params = GenericParams.GenericParameters();
		_params.Add("limit", Constants.OFFERS_LIMIT);
		_params.Add("format", "json");
		_params.Add("proxy", "miravel");
		// Signs with m_Secret, which stays empty until StartSession has succeeded.
		_params.Add(Constants.PARAM_SECRET, SecretCodeGenerator.GetRequestSignature(m_Secret, _params));
		var url = Constants.HOST + Constants.PORT + Constants.FETCH + GenericParams.UrlEncodeUTF8(_params);
		instance.StartCoroutine(Send(url, (string _response) => {
			var items = OfferWallItem.ParseItems(_response);
			// An empty list, including one caused by a parse failure, is reported as failure.
			if (items.Count == 0)
			{
				if (_Fail != null)
					_Fail();
			}
			else
				if (_Success != null)
					_Success(items.ToArray());
		}, _Fail));
	}
	
	private static IEnumerator Send(string _URL, Action<string> _Success, Action _Fail)
	{
		WWW www = new WWW(_URL);
		
		yield return www;
		
		// A non-empty error string goes to _Fail. Otherwise the response text goes to _Success,
		// and either callback may be null.
		if (!string.IsNullOrEmpty(www.error))
		{
			Print.LogError("Error " + www.error + " in www response. Url: " + _URL);	
			
			if (_Fail != null)
				_Fail();
		}
		else
		{
			if (_Success != null)
				_Success(www.text);
		}
	}
}
