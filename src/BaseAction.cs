public enum ActionType
{
    attack,
    move,
    migration,
    injured,
    elecBlock,
    dead,
    bossAttack,
    bossMigration,
    bossRunAndFireball,
    friendAttack,
    fireRain,
    ultraliskAction,
    queenAction,
    runawayAndDie
}
public class BaseAction{

    public ActionType type = ActionType.attack;
    public bool isFinished = false;




    public virtual void Reset()
    {
    }

    public virtual void OnDeactive()
    {
    }
}
