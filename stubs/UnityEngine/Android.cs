// Stand-in for the engine's Android bridge (UnityEngine.AndroidJavaClass / AndroidJavaObject). No
// Java runs: the activity runs runOnUiThread at once and answers getPackageName from the
// ANDROID_PACKAGE setting; the cross-promotion class (an ad service) answers onBackPressed false
// and only logs showExitCP. Nothing else.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "runOnUiThread") ((AndroidJavaRunnable)args[0])();
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object answer = methodName == "getPackageName"
                ? Environment.GetEnvironmentVariable("ANDROID_PACKAGE") ?? "com.example.bikeracing" : null;
            return (T)answer;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("Android: " + className + "." + methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Debug.Log("Android: " + className + "." + methodName);
            return default(T);
        }
    }
}
