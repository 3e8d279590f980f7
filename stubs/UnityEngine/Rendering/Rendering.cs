// Stand-in for UnityEngine.Rendering's ShadowCastingMode and IndexFormat (the engine is not rebuilt here).
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1 }

    public enum IndexFormat { UInt16 = 0, UInt32 = 1 }
}
