/*
 * Acts as a lazily created singleton bus that maps each MsgType to the MessageEvent handlers
 * registered for it. Components register in Start and remove themselves in OnDestroy. Dispatcher
 * calls every handler for a message's type synchronously, in registration order, before send
 * returns.
 */
using System.Collections.Generic;

public class MessageCenter
{
    public static MessageCenter _instance = null;
    public Dictionary<MsgType, List<MessageEvent>> msgDic = new Dictionary<MsgType, List<MessageEvent>>();

    public MessageCenter()
    {

    }

    public static MessageCenter instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MessageCenter();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Adding the same handler twice for one type has no effect, so it is never called twice per
    /// message.
    /// </summary>
    public void AddEvtListener(MsgType msgType, MessageEvent msgEvt)
    {
        List<MessageEvent> lisEvt = null;
        if (msgDic.ContainsKey(msgType))
        {
            lisEvt = msgDic[msgType];
        }
        else
        {
            lisEvt = new List<MessageEvent>();
            msgDic.Add(msgType, lisEvt);
        }
        if (!lisEvt.Contains(msgEvt))
        {
            lisEvt.Add(msgEvt);
        }
    }

    public void RemoveEvtListener(MsgType msgType, MessageEvent msgEvt)
    {
        if (msgDic.ContainsKey(msgType))
        {
            List<MessageEvent> lisEvt = msgDic[msgType];
            if (lisEvt.Contains(msgEvt))
            {
                lisEvt.Remove(msgEvt);
            }
            // A type whose last handler is removed loses its entry, so Dispatcher returns early
            // for it.
            if (lisEvt.Count <= 0)
            {
                msgDic.Remove(msgType);
            }
        }

    }

    public void Dispatcher(Message msg)
    {
        // A message whose type has no listeners is dropped silently.
        if (!msgDic.ContainsKey(msg.msgType))
        {
            return;
        }
        List<MessageEvent> lisEvt = msgDic[msg.msgType];
        // Count is re-read on every pass, so a handler added during dispatch is also called in the
        // same loop.
        for (int i = 0; i < lisEvt.Count; i++)
        {
            MessageEvent me = lisEvt[i];
            if (me != null)
            {
                me(msg);
            }
        }
    }

}
