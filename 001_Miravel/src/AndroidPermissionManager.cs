/*
 * Wraps an Android-side permission manager, taken from the current activity, behind a lazily
 * created singleton. Permission checks go straight through to Java. A request passes a proxy
 * object whose onResult Java calls back with the permissions left ungranted. The proxy turns that
 * list into a C# string array and hands it to the caller's callback.
 */
using UnityEngine;
using System;
using System.Text;

public class AndroidPermissionManager
{
    /// <summary>
    /// Implements the Java result interface by name, so Java can call onResult on it. Each request
    /// gets its own instance holding that request's callback.
    /// </summary>
    class PermissionResult : AndroidJavaProxy
    {
        Action<string[]> m_Callback;
        public PermissionResult(Action<string[]> _Callback) : base("com.casino.utils.PermissionManager$IPermissionResult") {
            m_Callback = _Callback;
        }

        void onResult(AndroidJavaObject _UngrantedArr) {
            using (AndroidJavaClass jClass = new AndroidJavaClass("com.casino.utils.PermissionManager")) {
                string[] ungrantedArr = null;
                if (_UngrantedArr != null) {
                    int size = _UngrantedArr.Call<int>("size");
                    ungrantedArr = new string[size];
                    for (int i = 0; i < size; ++i) {
                        // Each list element arrives as a byte array and is decoded as UTF-16
                        // little-endian. A null list reaches the callback as null rather than as
                        // an empty array.
                        ungrantedArr[i] = Encoding.Unicode.GetString(_UngrantedArr.Call<byte[]>("get", i));
                    }
                }
                Print.LogError("Ungranted in C#: " + (ungrantedArr == null ? "null" : string.Join(",", ungrantedArr)));
                if (m_Callback != null) {
                    m_Callback(ungrantedArr);
                }
            }
        }
    }

    static AndroidPermissionManager m_Instance;
    public static AndroidPermissionManager Instance {
        get {
            if (m_Instance == null) {
                m_Instance = new AndroidPermissionManager();
            }
            return m_Instance;
        }
    }

    AndroidJavaObject m_Manager;
    /// <summary>
    /// Runs once, on first access to Instance. The current activity must expose
    /// getPermissionManager, or m_Manager cannot be obtained.
    /// </summary>
    AndroidPermissionManager() {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                m_Manager = jo.Call<AndroidJavaObject>("getPermissionManager");
            }
        }
    }
    
    public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
    public const string READ_EXTERNAL_STORAGE = "android.permission.READ_EXTERNAL_STORAGE";

    public bool CheckPermissionGranted(string _Permission) {
        return m_Manager.Call<bool>("checkPermissionGranted", _Permission);
    }

    public void RequestPermissions(string[] _Permissions, Action<string[]> _CallbackWithUngrantedArray) {
        // A new proxy is made for each call, so overlapping requests each report to their own
        // callback.
        m_Manager.Call("requestPermissions", _Permissions, new PermissionResult(_CallbackWithUngrantedArray));
    }
}
