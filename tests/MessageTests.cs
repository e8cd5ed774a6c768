using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// J13: MessageManager and Notification.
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

        Assert.Equal(2, got.Count);
        Assert.Equal(("Test", (object)this, (object)5), (got[0].Name, got[0].Sender, got[0].Content));
        Assert.Null(got[1].Sender);
        Assert.Null(got[1].Content);
    }
}
