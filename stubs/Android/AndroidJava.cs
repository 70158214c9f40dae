// Stand-in for the Android device's Java bridge (UnityEngine.AndroidJavaClass and AndroidJavaObject).
// A plain stand-in: the game reaches it only when the platform is Android; every call answers the
// type's default.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
