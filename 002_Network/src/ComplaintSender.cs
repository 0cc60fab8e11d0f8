/*
 * Sends player reports to a support server as HTTP form posts. The four public methods differ only
 * in the topic string, which optional field they fill and the endpoint path, and each starts the
 * shared coroutine. The coroutine shows a processing overlay and waits until the game client is
 * connected. It then builds a form from the account's token and id, the topic, the bundle display
 * name and whichever optional fields are non-empty, records the complaint locally and posts it.
 * The post's callback runs the caller's action and removes the overlay.
 */
using System;
using System.Collections;
using UnityEngine;

public class ComplaintSender : MonoBehaviour {
	public ComplaintSender()
	{
	}

	public void SendAvatarComplaint(string _DisturberId, string _Avatar, Action _Done)
	{
		StartCoroutine( this.SendCoroutine("Avatar", _DisturberId, _Avatar, null, null, _Done, string.Format("https://{0}/client/report/avatar", AppConfig.SUPPORT_DOMAIN_NAME)) );
	}
	public void SendStatusComplaint(string _DisturberId, string _Status, Action _Done)
	{
		StartCoroutine( this.SendCoroutine("Status", _DisturberId, null, _Status, null, _Done, string.Format("https://{0}/client/report/status", AppConfig.SUPPORT_DOMAIN_NAME)) );
	}
	public void SendBehaveComplaint(string _DisturberId, string _ChatLogs, Action _Done)
	{
		StartCoroutine( this.SendCoroutine("Behave", _DisturberId, null, null, _ChatLogs, _Done, string.Format("https://{0}/client/report/chat", AppConfig.SUPPORT_DOMAIN_NAME)) );
	}
	public void SendTradingComplaint(string _DisturberId, string _ChatLogs, Action _Done)
	{
		StartCoroutine( this.SendCoroutine("Trading", _DisturberId, null, null, _ChatLogs, _Done, string.Format("https://{0}/client/report/trade", AppConfig.SUPPORT_DOMAIN_NAME)) );
	}

	/// <summary>
	/// _Topic is both the form's topic field and, through Enum.Parse, a
	/// ComplaintManager.ComplaintType name. "Avatar", "Status", "Behave" and "Trading" must
	/// therefore be names in that enum, or the parse throws whenever a disturber id is given; that
	/// id must also parse as a ulong.
	/// </summary>
	private IEnumerator SendCoroutine(string _Topic, string _DisturberId, string _Avatar, string _Status, string _ChatLogs, Action _Done, string _Path)
	{
		UIProcessing.Instantiate();

		// The do-while always yields at least one frame, even when already connected. It has no
		// timeout, so with no connection the overlay stays and nothing is posted.
		do
			yield return new WaitForEndOfFrame();
		while (!GameClient.instance.IsConnected);

		WWWForm _Form = new WWWForm();
		_Form.AddField("token", Account.instance.AuthToken);
		_Form.AddField("account_id", Account.instance.ID.ToString());
		_Form.AddField("topic", _Topic);
		_Form.AddField("project", HWUtils.getBundleDisplayName());
		// Null or empty optional values are left out of the form rather than sent as empty fields.
		if (!string.IsNullOrEmpty(_DisturberId))
			_Form.AddField("disturber_id", _DisturberId);
		if (!string.IsNullOrEmpty(_Status))
			_Form.AddField("disturber_status", _Status);
		if (!string.IsNullOrEmpty(_Avatar))
			_Form.AddField("disturber_avatar", _Avatar);
		if (!string.IsNullOrEmpty(_ChatLogs))
			_Form.AddField("disturber_chat_log", _ChatLogs);

		// The account's complaint: the player complained about is shown (or muted) accordingly from now on.
		if (!string.IsNullOrEmpty(_DisturberId))
			ComplaintManager.instance.AddComplaint(ulong.Parse(_DisturberId), (ComplaintManager.ComplaintType)Enum.Parse(typeof(ComplaintManager.ComplaintType), _Topic));

		// The overlay stays up until HttpManager invokes this callback. The response object is not
		// inspected, so _Done runs without any result.
		HttpManager.POST("complaint sender", _Path, _Form, (_WWW) =>
		{
			if (_Done != null)
				_Done();
			UIProcessing.DestroyInstance();
		}, false);
	}
}
