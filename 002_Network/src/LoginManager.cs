using System;
using Prime31;
using Promises;
using UnityEngine;
using LoginPacket = Network.Packets.Login;

/// <summary>
/// The ways to log in, each sending a Login packet through GameClient and giving its promise.
/// </summary>
public class LoginManager
{
	#region Types
	/// <summary>
	/// Which logins the login screen offers: all, the saved login first, or only the saved login.
	/// </summary>
	public enum LoginWorkflow
	{
		All,
		Auto,
		OnlyAuto
	}
	#endregion

	public static LoginManager Instance { get; } = new LoginManager();

	public LoginWorkflow Workflow { get; set; } = LoginWorkflow.Auto;

	/// <summary>
	/// Logs in with e-mail and password; a new e-mail makes a new account.
	/// </summary>
	public Promise<LoginPacket.ResponseArgs> PokerLogin(string _Login, string _Password)
	{
		return Send("POKER", "LOGIN", _Login, "PASSWORD", _Password);
	}

	/// <summary>
	/// Logs in as this device's guest.
	/// </summary>
	public Promise<LoginPacket.ResponseArgs> GuestLogin()
	{
		return Send("GUEST", "DEVICE", SystemInfo.deviceUniqueIdentifier);
	}

	/// <summary>
	/// Logs in with a session of the sign-in service (Facebook), opened first through FacebookWrapper (the remote
	/// config's permissions, a still valid session reused); fails when the sign-in fails, with
	/// MenuLogin.USER_CANCELLED_LOGIN when the user closed its dialog.
	/// </summary>
	public Promise<LoginPacket.ResponseArgs> SocialLogin()
	{
		Deferred<LoginPacket.ResponseArgs> promise = new Deferred<LoginPacket.ResponseArgs>();
		Action<string> opened = null, failed = null;
		Action unsubscribe = () => { FacebookManager.sessionOpenedEvent -= opened; FacebookManager.loginFailedEvent -= failed; };
		opened = _Token => { unsubscribe(); Send(promise, "SOCIAL", "TOKEN", _Token); };
		failed = _Error => { unsubscribe(); promise.Fail(string.IsNullOrEmpty(_Error) ? MenuLogin.USER_CANCELLED_LOGIN : _Error); };
		FacebookManager.sessionOpenedEvent += opened;
		FacebookManager.loginFailedEvent += failed;
		FacebookWrapper.login();
		return promise;
	}

	/// <summary>
	/// Logs in with the saved login and token (on Android taken once from the casino's other app); cancelled when auto
	/// login is off or nothing is saved.
	/// </summary>
	public Promise<LoginPacket.ResponseArgs> AutoLogin()
	{
		string token = MutualPlayerPrefs.GetAuthToken(string.Empty);
		if (!Account.AutoLogin || string.IsNullOrEmpty(token))
		{
			Deferred<LoginPacket.ResponseArgs> cancelled = new Deferred<LoginPacket.ResponseArgs>();
			cancelled.Cancel("No saved login");
			return cancelled;
		}
		return Send("TOKEN", "LOGIN", MutualPlayerPrefs.GetLogin(string.Empty), "TOKEN", token);
	}

	/// <summary>
	/// Registers a new account with e-mail and password; fails with the server's message (an e-mail already taken).
	/// </summary>
	public Promise<object> Register(string _Login, string _Password)
	{
		Deferred promise = new Deferred();
		GameClient.instance.Send(new Network.Packets.Register(_Login, _Password, () => promise.Success(null), promise.Fail));
		return promise;
	}

	/// <summary>
	/// Asks for the password of the e-mail's account to be reset by mail; fails with the server's message (an
	/// unknown e-mail).
	/// </summary>
	public Promise<object> ResetPassword(string _Login)
	{
		Deferred promise = new Deferred();
		GameClient.instance.Send(new Network.Packets.ResetPassword(_Login, () => promise.Success(null), promise.Fail));
		return promise;
	}

	private Promise<LoginPacket.ResponseArgs> Send(string _Type, params string[] _Params)
	{
		return Send(new Deferred<LoginPacket.ResponseArgs>(), _Type, _Params);
	}

	private Promise<LoginPacket.ResponseArgs> Send(Deferred<LoginPacket.ResponseArgs> promise, string _Type, params string[] _Params)
	{
		LoginPacket packet = new LoginPacket(_Type, promise);
		for (int i = 0; i < _Params.Length; i += 2)
			packet.Params.SetAttributeValue(_Params[i], _Params[i + 1]);
		Account.instance.Status = AccountStatus.Processing;
		GameClient.instance.Send(packet);
		return promise;
	}
}
