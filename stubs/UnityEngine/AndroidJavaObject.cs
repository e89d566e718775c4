// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: the phone's Java side. Each call goes to the
// stand-in registered for the Java class (stubs/Android/AndroidJava.cs); an unknown class answers nothing.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>The Java class's full name, e.g. "com.example.Sdk".</summary>
        public readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (!(this is AndroidJavaClass)) AndroidJava.Invoke<object>(this, "<init>", args);
        }

        public void Call(string methodName, params object[] args) { AndroidJava.Invoke<object>(this, methodName, args); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public void CallStatic(string methodName, params object[] args) { AndroidJava.Invoke<object>(this, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return AndroidJava.Invoke<T>(this, methodName, args); }
    }
}
