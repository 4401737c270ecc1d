// Stand-in for UnityEngine.AndroidJavaClass (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
