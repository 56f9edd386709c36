// Stand-in for Unity's Android bridge and for the Java classes this project reaches through it: the ad
// SDK, the pay SDK and UnityPlayer. It shows no ad and takes no payment: each call is written to the
// console and kept, and the SDKs' answers are queued for the GameObject they name, for the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call that reached a Java class, in order, as "class.method(arguments)".</summary>
        internal static readonly List<string> calls = new List<string>();
        /// <summary>Set by a test alone: the pay SDK then answers paid; otherwise it answers unpaid.</summary>
        internal static bool payAnswersPaid;
        static readonly Dictionary<string, string> handleNames = new Dictionary<string, string>();
        static readonly AndroidJavaObject activity = new AndroidJavaObject("android.app.Activity");
        // The box (x, y, w, h) of the video icon on screen; null while it is hidden.
        static int[] iconBox;
        readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args) { Reach(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args) { return (T)Reach(methodName, args); }

        public T Call<T>(string methodName, params object[] args) { return (T)Reach(methodName, args); }

        public T GetStatic<T>(string fieldName) { return (T)Reach(fieldName, new object[0]); }

        public void Dispose() { }

        public override string ToString() { return className; }

        object Reach(string name, object[] args)
        {
            string call = className + "." + name + "(" + string.Join(", ", args) + ")";
            Debug.Log("+++ [Java] " + call);
            calls.Add(call);
            switch (name)
            {
                case "currentActivity":
                    return activity;
                case "getWindow":
                    return new AndroidJavaObject("android.view.Window");
                case "setHandleName":
                    handleNames[className] = (string)args[args.Length - 1];
                    break;
                case "showVideo":
                    FrameLoop.SendMessage(handleNames[className], "handleResult", "1");
                    break;
                case "doCharge":
                    string payStr = args.Length > 1 ? (string)args[1] : "";
                    FrameLoop.SendMessage(handleNames[className], "handleResult", (payAnswersPaid ? "1," : "0,") + args[0] + "," + payStr);
                    break;
                case "showVideoIcon":
                    iconBox = new[] { (int)args[2], (int)args[3], (int)args[4], (int)args[5] };
                    break;
                case "hiddenVideoIcon":
                    iconBox = null;
                    break;
                case "checkVideoIconClick":
                    float x = (float)args[0], y = (float)args[1];
                    return iconBox != null && x >= iconBox[0] && x <= iconBox[0] + iconBox[2] && y >= iconBox[1] && y <= iconBox[1] + iconBox[3];
            }
            return null;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
