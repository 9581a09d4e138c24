using System;
using UnityEngine;

/// <summary>
/// Calls the phone's activity: its vibrator, and the functions it offers by name.
/// </summary>
public class AndroidControl : ControlsBase<AndroidControl>
{
    private AndroidJavaObject m_activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

    /// <summary>
    /// Vibrates for ms milliseconds, only while the vibration setting is on.
    /// </summary>
    public void PlayShock(int ms)
    {
        if (Util.Singleton<GameManager>.Instance.m_UserInfo.YaoState)
        {
            m_activity.Call<AndroidJavaObject>("getSystemService", "vibrator").Call("vibrate", (long)ms);
        }
    }

    /// <summary>
    /// Calls funcName with param on the activity, which answers whether it succeeded.
    /// </summary>
    public void CallAndroidFunc(string funcName, string param, Action succ, Action fail)
    {
        if (m_activity.Call<bool>(funcName, param))
        {
            succ();
        }
        else
        {
            fail();
        }
    }
}
