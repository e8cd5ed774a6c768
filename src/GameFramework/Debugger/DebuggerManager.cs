/*
 * Gives the framework's debugger module update and shutdown hooks that do nothing.
 */
namespace GameFramework.Debugger
{
    /// <summary>
    /// 调试器管理器。
    /// </summary>
    internal sealed class DebuggerManager : GameFrameworkModule, IDebuggerManager
    {
        internal override void Update(float elapseSeconds, float realElapseSeconds)
        {
        }

        internal override void Shutdown()
        {
        }
    }
}
