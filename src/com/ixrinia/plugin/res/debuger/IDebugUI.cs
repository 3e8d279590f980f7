namespace com.ixrinia.plugin.res.debuger
{
    /// <summary>
    /// One page of the resource debugger, drawn in each GUI pass and updated each frame.
    /// </summary>
    public interface IDebugUI
    {
        void Draw();

        void Update();
    }
}
