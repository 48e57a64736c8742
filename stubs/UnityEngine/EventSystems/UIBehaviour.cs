// Stands in for UnityEngine.EventSystems.UIBehaviour: the UI base with overridable messages.
namespace UnityEngine.EventSystems
{
    public abstract partial class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        protected virtual void OnRectTransformDimensionsChange() { }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
