// Stand-in for UnityEngine's AndroidJavaClass (see AndroidJavaObject: the device's part is played there).
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
