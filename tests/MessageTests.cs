/*
 * Checks the message hub on its own. Handlers registered under a name receive the name, sender and
 * content of each send until they are removed. Handlers may change registrations during a send,
 * and RemoveAllNotification clears every name. Notification keeps keyed params that survive a
 * copy. The game is booted and one frame is run so BaseManager returns a live MessageManager. The
 * assembly attribute stops tests from running in parallel, so tests that share the static Host and
 * scene never run at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// MessageManager and Notification.
/// </summary>
public class MessageTests
{
    private readonly MessageManager m_Messages;

    public MessageTests()
    {
        Host.Boot();
        World.Frame();
        m_Messages = BaseManager<MessageManager>.Instance;
    }

    [Fact]
    public void HandlersGetNameSenderAndContentUntilRemoved()
    {
        List<Notification> got = new List<Notification>();
        MessageHandler handler = n => got.Add(n);
        m_Messages.AddNotification("Test", handler);
        m_Messages.SenderNotification("Test", this, 5);
        m_Messages.SenderNotification("Other", this, 6);
        m_Messages.SenderNotification("Test");
        m_Messages.RemoveNotification("Test", handler);
        m_Messages.SenderNotification("Test", this, 7);

        // Only the two "Test" sends made before removal reach the handler; a send with only a name
        // arrives with a null sender and null content.
        Assert.Equal(2, got.Count);
        Assert.Equal(("Test", (object)this, (object)5), (got[0].Name, got[0].Sender, got[0].Content));
        Assert.Null(got[1].Sender);
        Assert.Null(got[1].Content);
    }

    [Fact]
    public void HandlersMayAddAndRemoveHandlersWhileSentAndRemoveAllEmptiesEveryName()
    {
        List<string> calls = new List<string>();
        MessageHandler late = n => calls.Add("late");
        MessageHandler stays = n => calls.Add("stays");
        MessageHandler once = null;
        once = n =>
        {
            calls.Add("once");
            m_Messages.RemoveNotification("Test", once);
            m_Messages.AddNotification("Test", late);
        };
        m_Messages.AddNotification("Test", once);
        m_Messages.AddNotification("Test", stays);
        m_Messages.SenderNotification("Test");
        m_Messages.SenderNotification("Test");
        // On the first send, "once" removes itself and adds "late", yet "stays" still runs on that
        // send and "late" waits for the next, so changes take effect from the following send.
        Assert.Equal(new[] { "once", "stays", "stays", "late" }, calls);

        m_Messages.AddNotification("Other", stays);
        m_Messages.RemoveAllNotification();
        m_Messages.SenderNotification("Test");
        m_Messages.SenderNotification("Other");
        // After RemoveAllNotification neither name reaches a handler, so the count stays at 4.
        Assert.Equal(4, calls.Count);
    }

    [Fact]
    public void NotificationParamsAreCopiedAndEnumerated()
    {
        Notification note = new Notification("A", 1, 2);
        note["x"] = 1;
        note["y"] = 2;
        note["x"] = 3;
        note.RemoveParam("y");
        Notification copy = new Notification(note);
        copy["z"] = 4;

        // Setting x again replaces its value, and the removed y reads as null.
        Assert.Null(note["y"]);
        Assert.Equal(new[] { new KeyValuePair<string, object>("x", 3) }, note);
        Assert.Equal(("A", (object)1, (object)2), (copy.Name, copy.Sender, copy.Content));
        // The copy carries over name, sender, content and params, and its params enumerate x then
        // z in the order they were set; adding z leaves the original with x only.
        Assert.Equal(new object[] { 3, 4 }, copy.Select(p => p.Value));
    }
}
