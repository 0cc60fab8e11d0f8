/*
 * Bridges Android push messaging into Unity. Register asks the Java class to register a sender ID,
 * and the outcome comes back through InvokeRegisterSuccess or InvokeRegisterFail, which raise the
 * matching events. Incoming payloads collect in one pending list until a caller clears it;
 * InvokeNotification adds to it as messages arrive, and polling the Java class adds more. Instance
 * is set in Awake, so it stays null until the component has woken.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GoogleCloudMessagingManager : Prime31.AbstractManager
{
    public event Action<string> RegisterSuccess;
    public event Action<string> RegisterFail;

    public AndroidJavaClass m_Class = new AndroidJavaClass("com.casino.service.GCMManager");
    List<string> m_PendingNotifications = new List<string>();

    static GoogleCloudMessagingManager() {
        initialize(typeof(GoogleCloudMessagingManager));
    }

    public static GoogleCloudMessagingManager Instance { get; private set; }
    void Awake() {
        Instance = this;
    }

    public void Register(string _SenderId) {
        if (m_Class != null) {
            m_Class.CallStatic("register", _SenderId);
        }
    }

    /// <summary>
    /// Returns the live pending list, not a copy. Items added later, and the effect of
    /// ClearNotifications, show through the returned sequence.
    /// </summary>
    public IEnumerable<string> GetNotificaions(bool _Check) {
        if (_Check) {
            CheckForNotification();
        }
        return m_PendingNotifications;
    }

    public void ClearNotifications() {
        m_PendingNotifications.Clear();
    }

    // call from GCM native lib or UNITY impl
    public void InvokeRegisterSuccess(string _RegisterId) {
        if (RegisterSuccess != null) {
            RegisterSuccess(_RegisterId);
        }
    }

    // call from GCM native lib or UNITY impl
    public void InvokeRegisterFail(string _Error) {
        if (RegisterFail != null) {
            RegisterFail(_Error);
        }
    }

    // call from GCMIntentService, so do not rename
    public void InvokeNotification(string _Data) {
        m_PendingNotifications.Add(_Data);
    }

    /// <summary>
    /// Polling appends to the same list as InvokeNotification does, so both sources are delivered
    /// together.
    /// </summary>
    void CheckForNotification() {
        if (m_Class != null) {
            string[] notifications = m_Class.CallStatic<string[]>("checkForNotification");
            m_PendingNotifications.AddRange(notifications);
        }
    }
}
