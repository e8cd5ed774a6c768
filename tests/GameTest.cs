using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Boots the game through the example host's own boot, from a reset world, with the log kept.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const string Canvas = "GameManager/Canvas/";
    protected const string Ready = Canvas + "ReadyUI(Clone)/";
    protected const string Slots = Ready + "FollowAirGroup/";
    protected readonly StringWriter m_Log = new StringWriter();
    private readonly TextWriter m_Out = Console.Out;

    protected GameTest()
    {
        Console.SetOut(m_Log);
        Host.Boot();
        World.Run(1);
    }

    public void Dispose()
    {
        Console.SetOut(m_Out);
    }

    protected static GameScene Scene
    {
        get { return GameManager.Instance.CurScene as GameScene; }
    }

    protected static string Item(int _index)
    {
        return Ready + "OptionGroup/ItemGroup/Viewport/Content/AirItem(Clone)[" + _index + "]";
    }

    protected static GameObject Find(string _path)
    {
        return Host.Find(_path);
    }

    protected static void Run(params string[] _commands)
    {
        foreach (string command in _commands)
        {
            Host.Run(command);
        }
    }

    /// <summary>
    /// Picks the owned planes with these indices, in order, into the slots.
    /// </summary>
    protected static void Pick(params int[] _items)
    {
        Run(_items.Select(i => "click " + Item(i) + "/Bg").ToArray());
    }

    protected static void Fight(params int[] _items)
    {
        Pick(_items);
        Run("click " + Ready + "FightBtn");
    }

    protected string Log
    {
        get { return m_Log.ToString(); }
    }
}
