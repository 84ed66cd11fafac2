// Stand-in for the Unity engine: AndroidJavaObject/AndroidJavaClass. There is no Java VM here, as on a
// device without the Java bridge: objects can be made (a Java object that a field or call hands back is
// such an object, named by where it came from), and every other call returns the default value of its type.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		internal string className { get; private set; }

		public void CallStatic(string methodName, params object[] args) { }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Returned<ReturnType>(methodName); }
		public FieldType GetStatic<FieldType>(string fieldName) { return Returned<FieldType>(fieldName); }

		T Returned<T>(string member)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + member);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
