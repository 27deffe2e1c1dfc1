// The shared parts every game rests on, through the game's own code: the message bus, the saved
// profile and the action pools.
using UnityEngine;
using Xunit;

namespace Tests
{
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
            center.AddEvtListener(MsgType.Hurt, handler);

            new Message(MsgType.Hurt).send();
            Assert.Equal(1, calls);
            Assert.Equal(1, late);

            center.RemoveEvtListener(MsgType.Hurt, handler);
            center.RemoveEvtListener(MsgType.Hurt, lateHandler);
            Assert.False(center.msgDic.ContainsKey(MsgType.Hurt));
            new Message(MsgType.Hurt).send();
            new Message(MsgType.Blood).send();
            Assert.Equal(1, calls);
            MessageCenter._instance = null;
        }

        [Fact]
        public void UserManagerKeepsScoreAndBestPerGame()
        {
            UserManager.UpdateScore1(300);
            UserManager.UpdateScore1(120);
            UserManager.UpdateScore5(50);
            UserData data = UserManager.GetUserData();
            Assert.Equal(120, data.score1);
            Assert.Equal(300, data.bestScore1);
            Assert.Equal(50, data.bestScore5);
            Assert.Equal(0, data.bestScore2);
            Assert.Contains(data.userName, UserManager.defaultNames);

            PlayerPrefs.FilePath = PrefsFile;
            Assert.Equal(300, UserManager.GetUserData().bestScore1);
        }

        [Fact]
        public void ActionFactoryGivesEachTypeItsClassAndReusesReturnedOnes()
        {
            Assert.IsType<ActionAttack>(ActionFactory.CreateAction(ActionType.attack));
            Assert.IsType<ActionAttackAndBlink>(ActionFactory.CreateAction(ActionType.queenAction));
            Assert.IsType<ActionAttackAndSummon>(ActionFactory.CreateAction(ActionType.ultraliskAction));
            Assert.IsType<ActionRunAndFireball>(ActionFactory.CreateAction(ActionType.bossRunAndFireball));
            Assert.IsType<ActionElecBlockAction>(ActionFactory.CreateAction(ActionType.elecBlock));
            Assert.IsType<ActionRunAndDie>(ActionFactory.CreateAction(ActionType.runawayAndDie));

            BaseAction dead = ActionFactory.CreateAction(ActionType.dead);
            dead.isFinished = true;
            ActionFactory.ReturnAction(dead);
            BaseAction again = ActionFactory.CreateAction(ActionType.dead);
            Assert.Same(dead, again);
            Assert.False(again.isFinished);
            Assert.NotSame(again, ActionFactory.CreateAction(ActionType.dead));
        }
    }
}
