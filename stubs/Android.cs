// Stand-in for the Android side that Unity reaches through AndroidJavaObject: the phone's activity, its
// vibrator and its ad service. Each prints what it does; an ad is always shown and watched to the end.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
            Call<bool>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "getSystemService")
            {
                return (T)(object)new AndroidJavaObject();
            }

            Console.WriteLine(methodName == "vibrate" ? "vibrate " + args[0]
                : methodName == "showAd" || methodName == "showClickAd" ? "ad " + args[0] + " shown"
                : methodName == "isRewarded" ? "ad " + args[0] + " watched"
                : "android " + methodName);
            return (T)(object)true;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        /// <summary>The class's one static object here: the current activity.</summary>
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }
}
