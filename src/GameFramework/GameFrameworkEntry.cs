/*
 * Returns modules by the simple name of the requested type. Only a type named IDebuggerManager
 * gets a result, a new DebuggerManager on each call, cast with as; any other T gets null.
 */
using System;
using GameFramework.Debugger;

namespace GameFramework
{
    /// <summary>
    /// 游戏框架入口。
    /// </summary>
    public class GameFrameworkEntry
    {
      
        /// <summary>
        /// 获取游戏框架模块。
        /// </summary>
        /// <typeparam name="T">要获取的游戏框架模块类型。</typeparam>
        /// <returns>要获取的游戏框架模块。</returns>
        public static T GetModule<T>() where T : class
        {
            if (typeof(T).Name.Equals("IDebuggerManager"))
            {
                return new DebuggerManager() as T;
            }

            return null;
        }
    }
}
