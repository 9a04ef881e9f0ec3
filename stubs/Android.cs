// Stand-in for Unity's Android bridge and the game's Android activity. The activity is an
// unsigned stand-in: its package name and signature never match the package check. Ads, rating,
// sharing, the exit dialog and the payment lists print one line naming the call and do nothing
// more: no ad pays coins, no payment succeeds.
using System.Globalization;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public T GetStatic<T> (string fieldName) where T : AndroidJavaObject { return (T)new AndroidJavaObject (); }

		public T Call<T> (string methodName, params object[] args)
		{
			switch (methodName) {
			case "getLandC":
				return (T)(object)CultureInfo.CurrentCulture.Name;
			case "getPackageName":
				return (T)(object)"standin.activity";
			default:
				return (T)(object)"";
			}
		}

		public void Call (string methodName, params object[] args) { Debug.Log ("Android: " + methodName); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass (string className) { }
	}
}
