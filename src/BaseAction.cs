/// <summary>
/// Base for action messages: an ActionType tag, a finished flag, and overridable Reset and
/// OnDeactive hooks.
/// </summary>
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
