// Stand-in for Unity's Java bridge: there is no Java side here, so each call is logged and
// answers its type's default.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("AndroidJavaObject " + className + " (no Java side)");
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJava call " + className + "." + methodName);
        }

        /// <summary>
        /// Returns default(T) without reaching any Java code, unlike Unity, which invokes the Java
        /// method and returns its result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(T);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Debug.Log("AndroidJava static call " + className + "." + methodName);
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("AndroidJava get " + className + "." + fieldName);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
