// Plain stand-in for Unity's Android bridge and the phone's billing service. The billing service
// answers every purchase unpaid: UnityIAPInterface(tag) sends "tag,false" to AndroidSDKInterface's
// recMessageFromAndroid, as the phone would. No setting makes it answer paid.
using System;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		protected string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Call(string method, params object[] args) {
			Host.Write("Android", className + "." + method + "(" + string.Join(",", args) + ")");
			if (method != "UnityIAPInterface" || args.Length == 0) return;
			GameObject sdk = GameObject.Find("AndroidSDKInterface");
			if (sdk != null) sdk.SendMessage("recMessageFromAndroid", args[0] + ",false", SendMessageOptions.DontRequireReceiver);
		}
		public T Call<T>(string method, params object[] args) { Call(method, args); return default(T); }
		public T Get<T>(string field) { return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
		public T GetStatic<T>(string field) {
			object o = typeof(T) == typeof(AndroidJavaObject) ? new AndroidJavaObject(className + "." + field) : null;
			return (T)o;
		}
		public T CallStatic<T>(string method, params object[] args) { return default(T); }
		public void CallStatic(string method, params object[] args) { }
	}
}
