// Stand-in for the phone's Java side behind AndroidJavaClass/AndroidJavaObject: a registry of stand-ins for the
// Java classes the game names, and UnitySendMessage, with which Java answers a game object by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class AndroidJava
    {
        /// <summary>
        /// Answers a call on a Java class: <paramref name="target"/> is the AndroidJavaClass for a static call, or the
        /// AndroidJavaObject the call was made on (method "&lt;init&gt;" when it is constructed); returns the result or null.
        /// </summary>
        public delegate object Handler(AndroidJavaObject target, string method, object[] args);

        static readonly Dictionary<string, Handler> handlers = new Dictionary<string, Handler>();

        // The stand-ins of stubs/Android register themselves before the first use, so no game code needs to.
        static AndroidJava() { AndroidPhone.RegisterStandIns(); }

        /// <summary>Registers the stand-in for a Java class by its full name (replacing any earlier one).</summary>
        public static void Register(string javaClassName, Handler handler) { handlers[javaClassName] = handler; }

        internal static T Invoke<T>(AndroidJavaObject target, string method, object[] args)
        {
            if (!handlers.TryGetValue(target.className, out Handler handler)) return default(T);
            object result = handler(target, method, args ?? new object[0]);
            if (result == null) return default(T);
            if (result is T t) return t;
            return (T)Convert.ChangeType(result, typeof(T));
        }

        /// <summary>
        /// What Java's UnityPlayer.UnitySendMessage does: next frame, sends the message with its string to the
        /// active game object of that name.
        /// </summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            Engine.Post(() =>
            {
                GameObject go = GameObject.Find(gameObjectName);
                if (go == null) Debug.LogError("UnitySendMessage: object " + gameObjectName + " not found");
                else go.SendMessage(methodName, message ?? "");
            });
        }
    }
}
