// Stand-in for UnityEngine.Events.UnityAction delegates (Unity engine); written for this project, no Unity code.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    /// <summary>
    /// Unity also has UnityAction with two, three and four arguments; this stub stops at one.
    /// </summary>
    public delegate void UnityAction<T0>(T0 arg0);
}
