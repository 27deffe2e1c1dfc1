// The shared parts every game rests on, through the game's own code: the message bus and the
// action pools.
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Checks the message bus and the action pool by calling the game's classes directly, with no
    /// scene clicks. The test installs a new MessageCenter as the static instance so that
    /// Message.send reaches it, and sets the instance back to null at the end. The action test
    /// relies on ActionFactory's static pool, whose reuse it checks within a single create, return
    /// and create sequence.
    /// </summary>
    public class SharedRulesTests : EngineTest
    {
        [Fact]
        public void MessageCenterDispatchRules()
        {
            var center = new MessageCenter();
            MessageCenter._instance = center;
            int calls = 0, late = 0;
            MessageEvent lateHandler = m => late++;
            MessageEvent handler = m => { calls++; center.AddEvtListener(MsgType.Hurt, lateHandler); };
            center.AddEvtListener(MsgType.Hurt, handler);
            // The same handler is added twice, yet one send calls it once, and a listener added
            // during that send still runs in the same send.
            center.AddEvtListener(MsgType.Hurt, handler);

            new Message(MsgType.Hurt).send();
            Assert.Equal(1, calls);
            Assert.Equal(1, late);

            center.RemoveEvtListener(MsgType.Hurt, handler);
            center.RemoveEvtListener(MsgType.Hurt, lateHandler);
            // Removing the last listener drops the message type from msgDic, and later sends, even
            // of a type never registered, reach nothing.
            Assert.False(center.msgDic.ContainsKey(MsgType.Hurt));
            new Message(MsgType.Hurt).send();
            new Message(MsgType.Blood).send();
            Assert.Equal(1, calls);
            MessageCenter._instance = null;
        }

        [Fact]
        public void ActionFactoryReusesReturnedActions()
        {
            BaseAction dead = ActionFactory.CreateAction(ActionType.dead);
            dead.isFinished = true;
            // A returned action comes back once, from the next create, with isFinished reset; the
            // create after that makes a new one.
            ActionFactory.ReturnAction(dead);
            BaseAction again = ActionFactory.CreateAction(ActionType.dead);
            Assert.Same(dead, again);
            Assert.False(again.isFinished);
            Assert.NotSame(again, ActionFactory.CreateAction(ActionType.dead));
        }
    }
}
