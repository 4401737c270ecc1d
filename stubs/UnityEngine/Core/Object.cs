// Stand-in for UnityEngine.Object (Unity engine); written for this project, no Unity code.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }
}
