// Stand-in for the phone's Java side (a device that is not rebuilt here), for just the calls in
// src/: the activity's data folder, intents, files, Uri.fromFile, the chooser and startActivity.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (args.Length > 0) fields["path"] = args[0];
		}

		public T Get<T>(string fieldName) { return (T)fields[fieldName]; }

		public T GetStatic<T>(string fieldName)
		{
			// Any static field other than currentActivity gives its own name as its value, unlike
			// Unity, which reads the Java static field.
			if (fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
			return (T)(object)fieldName;
		}

		public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

		public T Call<T>(string methodName, params object[] args)
		{
			switch (methodName)
			{
				case "getApplicationInfo":
					AndroidJavaObject info = new AndroidJavaObject("android.content.pm.ApplicationInfo");
					info.fields["dataDir"] = Engine.DataFolder;
					return (T)(object)info;
				case "exists":
					return (T)(object)File.Exists((string)fields["path"]);
				case "startActivity":
					Debug.Log("startActivity: " + args[0]);
					return default(T);
				case "putExtra":
					fields["extra " + args[0]] = args[1];
					return (T)(object)this;
				default: // setAction, setType
					fields[methodName.Substring(3).ToLower()] = args[0];
					return (T)(object)this;
			}
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			AndroidJavaObject result = new AndroidJavaObject(methodName == "fromFile" ? "android.net.Uri" : "android.content.Intent");
			if (methodName == "fromFile") result.fields["path"] = ((AndroidJavaObject)args[0]).fields["path"];
			else // createChooser
			{
				result.fields["action"] = "ACTION_CHOOSER";
				result.fields["extra EXTRA_INTENT"] = args[0];
				result.fields["extra EXTRA_TITLE"] = args[1];
			}
			return (T)(object)result;
		}

		public override string ToString()
		{
			return className + "{" + string.Join(", ", fields.Select(f => f.Key + "=" + f.Value)) + "}";
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
