// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity UI); written for this project, no Unity code.
namespace UnityEngine.EventSystems
{
    // Base of the UI components: the messages are protected virtual so that the project's subclasses override them.
    public abstract class UIBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Unity's UIBehaviour also has OnRectTransformDimensionsChange and the parent and canvas
        /// change callbacks; this stub lacks them.
        /// </summary>
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
        public bool IsDestroyed() { return this == null; }
    }
}
