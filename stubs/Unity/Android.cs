// Stand-in for the Android device and the messaging-app (WeChat) sign-in behind the game's activity
// (not part of this project). The activity answers the calls the game makes; its answers are the
// public settings of AndroidDevice, which tests and the example may change.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class AndroidDevice
    {
        public static bool IsDebug = false;
        public static int IsSetting = 1;
        public static int IsApprove = 0;
        /// <summary>Every call the activity received, as "method arg1 arg2 …".</summary>
        public static readonly List<string> Calls = new List<string>();
    }

    public class AndroidJavaObject
    {
        public T GetStatic<T>(string fieldName) where T : class
        {
            return fieldName == "currentActivity" ? new AndroidJavaObject() as T : null;
        }

        public void Call(string methodName, params object[] args)
        {
            string line = methodName + " " + string.Join(" ", args);
            AndroidDevice.Calls.Add(line);
            if (methodName == "loginWX")
            {
                // The sign-in answers on a later frame through UnitySendMessage.
                string json = "{\"code\":\"" + Guid.NewGuid().ToString("N") + "\"}";
                Host.Post(() => GameObject.Find("MySentManager")?.SendMessage("OnWXLogin", json));
            }
            else if (methodName == "installApk")
            {
                line += " (file exists: " + File.Exists((string)args[0]) + ")";
            }
            Console.WriteLine("[device] " + line);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            AndroidDevice.Calls.Add(methodName);
            switch (methodName)
            {
                case "isDebug": return (T)(object)AndroidDevice.IsDebug;
                case "getConfig": return (T)(object)("{\"is_setting\":" + AndroidDevice.IsSetting + ",\"is_approve\":" + AndroidDevice.IsApprove + "}");
                default: return default;
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
