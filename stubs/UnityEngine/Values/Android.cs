// Stand-in for Unity's Android bridge (AndroidJavaObject/Class/Proxy): no device here, every call is only printed through Debug.Log.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(className) { Debug.Log("[Android] new " + className + "(" + Join(args) + ")"); }
        protected AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args) => Print("Call", methodName, args);
        public T Call<T>(string methodName, params object[] args) => Result<T>(Print("Call", methodName, args));
        public T GetStatic<T>(string fieldName) => Result<T>(Print("GetStatic", fieldName, null));

        string Print(string kind, string member, object[] args)
        {
            Debug.Log("[Android] " + className + " " + kind + " " + member + (args == null ? "" : "(" + Join(args) + ")"));
            return className + "." + member;
        }

        // Java objects handed back stand for device objects (e.g. currentActivity) so calls on them print too; other results are default.
        static T Result<T>(string name) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T);

        static string Join(object[] args) => args == null ? "" : string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString()));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { Debug.Log("[Android] class " + className); }
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { new AndroidJavaClass(javaInterface); }
    }
}
