/*
 * Runs one agent's behaviour as a state machine and acts as that agent's IHandler. Start registers
 * with the Agent and builds one instance of each state. Enemies get the attack and boss states;
 * friends get only the friend attack state. When an action arrives, the current state's DealAction
 * decides whether to accept it. If accepted, the state matching the action's type is given the
 * action and becomes current at once. Each frame the current state updates, and a finished state
 * falls back to idle. Every change releases the old state, which hands back its action, before
 * activating the new one.
 */
using UnityEngine;

public class FSM : MonoBehaviour, IHandler
{
    [System.NonSerialized]
    public Agent agent;
    [System.NonSerialized]
    BaseState currentState;
    [System.NonSerialized]
    BaseState nextState;
    [System.NonSerialized]
    BaseState defaultState;

    //各种状态
    StateAttack stateAttack;
    StateFriendAttack friendAttack;
    StateIdle stateIdle;
    StateMove stateMove;
    StateMigration stateMigration;
    StateInjured stateInjured;
    StateElecState stateElecState;
    StateDead stateDead;
    StateBossAttack stateBossAttack;
    StateBossMigration stateBossMigration;
    StateRunAndFire stateRunAndFireball;
    StateFireRain stateFireRain;
    StateAttackAndSommon stateAttackAndSummon;
    StateAttackAndBlink stateAttackAndBlink;
    StateRunawayAndDie stateRunawayAndDie;

    // Use this for initialization
    void Start()
    {
        // agent is set before any state is built, because the BaseState constructor copies
        // fsm.agent.
        agent = GetComponent<Agent>();
        agent.AddHandler(this);

        stateIdle = new StateIdle(this);
        stateMove = new StateMove(this);
        stateInjured = new StateInjured(this);
        stateElecState = new StateElecState(this);
        stateDead = new StateDead(this);
        stateMigration = new StateMigration(this);
        stateFireRain = new StateFireRain(this);
        stateAttackAndSummon = new StateAttackAndSommon(this);
        stateAttackAndBlink = new StateAttackAndBlink(this);
        stateRunawayAndDie = new StateRunawayAndDie(this);
        // On the other kind of agent the fields not built here stay null.
        if(agent.enemyType != EnemyType.Firend)
        {
            stateAttack = new StateAttack(this);
            stateBossAttack = new StateBossAttack(this);
            stateBossMigration = new StateBossMigration(this);
            stateRunAndFireball = new StateRunAndFire(this);
        }else
        {
            friendAttack = new StateFriendAttack(this);
        }

        // Idle is both the starting state and the fallback that Update returns to when a state
        // finishes.
        currentState = stateIdle;
        defaultState = stateIdle;
    }

    // Update is called once per frame
    void Update()
    {
        // The state runs first, then its hasFinished flag is checked, so a state that finishes
        // during this Update is replaced in the same frame.
        currentState.Update();
        if (currentState.hasFinished)
        {
            nextState = defaultState;
            ProgressToNextState();
        }
    }

    //执行状态转换
    void ProgressToNextState()
    {
        // Order matters. OnRelease hands back the old state's action, the switch happens,
        // nextState is cleared, then OnActive resets the new state, including hasFinished through
        // the base OnActive.
        if (nextState != null)
        {
            currentState.OnRelease();
            currentState = nextState;
            nextState = null;
            currentState.OnActive();
            return;
        }
        else
        {
            Debug.Log("NextState = null");
        }
    }

    public void HandleAction(BaseAction a)
    {
        // Only accepted actions cause a change. Each type maps to one state, so at most one branch
        // sets nextState. An accepted type with no branch leaves nextState null, and
        // ProgressToNextState only logs.
        if (currentState.DealAction(a))
        {
            if (a.type == ActionType.attack)
            {
                nextState = stateAttack;
                nextState.action = a;
            }
            if (a.type == ActionType.bossAttack)
            {
                nextState = stateBossAttack;
                nextState.action = a;
            }
            if (a.type == ActionType.bossMigration)
            {
                nextState = stateBossMigration;
                nextState.action = a;
            }
            if (a.type == ActionType.move)
            {
                nextState = stateMove;
                nextState.action = a;
            }
            if (a.type == ActionType.migration)
            {
                nextState = stateMigration;
                nextState.action = a;
            }
            if (a.type == ActionType.injured)
            {
                nextState = stateInjured;
                nextState.action = a;
            }
            if (a.type == ActionType.elecBlock)
            {
                nextState = stateElecState;
                nextState.action = a;
            }
            if (a.type == ActionType.dead)
            {
                nextState = stateDead;
                nextState.action = a;
            }
            if(a.type == ActionType.friendAttack)
            {
                nextState = friendAttack;
                nextState.action = a;
            }
            if(a.type == ActionType.bossRunAndFireball)
            {
                nextState = stateRunAndFireball;
                nextState.action = a;
            }
            if (a.type == ActionType.fireRain)
            {
                nextState = stateFireRain;
                nextState.action = a;
            }
            if (a.type == ActionType.ultraliskAction)
            {
                nextState = stateAttackAndSummon;
                nextState.action = a;
            }
            if (a.type == ActionType.queenAction)
            {
                nextState = stateAttackAndBlink;
                nextState.action = a;
            }
            if(a.type == ActionType.runawayAndDie)
            {
                nextState = stateRunawayAndDie;
                nextState.action = a;
            }




            ProgressToNextState();
        }
    }
}
