// Stand-in for UnityEngine.SceneManagement.LoadSceneMode (Unity engine); written for this project, no Unity code.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
}
