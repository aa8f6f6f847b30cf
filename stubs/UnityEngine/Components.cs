// Stand-in for the Unity engine's built-in components that the scripts use. There is no animation
// data: an Animator only keeps the time of the state it plays, and no clip moves anything.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }

    public class ParticleSystem : Component
    {
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public class Sprite : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;

        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        // Set by the scene: the seconds that one play-through of a state takes.
        public float clipLength = 1f;
        internal string state;
        internal float normalizedTime;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            this.normalizedTime = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state, normalizedTime = normalizedTime };
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public RectTransform rectTransform => (RectTransform)transform;
    }
}
