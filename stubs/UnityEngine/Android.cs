// Stand-in for the Android device behind Unity's JNI bridge: every call is logged and answered
// with a new AndroidJavaObject, or for a string with a new GUID (as the advertising id).
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }

        protected T Answer<T>(string member, object[] args)
        {
            Debug.Log("[Android] " + className + "." + member + "(" + string.Join(", ", args.Select(a => a + "")) + ")");
            if (typeof(T) == typeof(string)) return (T)(object)Guid.NewGuid().ToString();
            return (T)(object)new AndroidJavaObject(className + "." + member);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName, new object[0]); }

        public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }

        public void CallStatic(string methodName, params object[] args) { Answer<AndroidJavaObject>(methodName, args); }
    }
}
