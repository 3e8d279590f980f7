// Stand-in for UnityEngine's Animator (the engine is not rebuilt here; nothing is animated).
namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullCompletely = 2 }

    public class Animator : Behaviour
    {
        public AnimatorCullingMode cullingMode { get; set; }
    }
}
