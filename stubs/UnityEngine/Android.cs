// Stand-in for UnityEngine's Android JNI bridge (AndroidJavaObject, AndroidJavaClass): there is no Java VM here, so a
// static call only logs the class, method and arguments.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
