// Stands in for UnityEngine's 2D colliders: Collider2D (enabled, offset) and BoxCollider2D (size).
namespace UnityEngine
{
    public partial class Collider2D : Behaviour
    {
        [SerializeField] private Vector2 m_Offset = Vector2.zero;

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }
    }

    public partial class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
    }
}
