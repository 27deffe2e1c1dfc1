/*
 * Holds a message type and a string-keyed payload. The indexer adds or overwrites a key and
 * returns null for an absent one.
 */
using System.Collections.Generic;

public class Message
{
    public MsgType msgType;
    public Dictionary<string, object> msgDic;

    public Message(MsgType msgType)
    {
        this.msgType = msgType;
        msgDic = new Dictionary<string, object>();
    }
    public object this[string key]
    {
        set
        {
            if (msgDic.ContainsKey(key))
            {
                msgDic[key] = value;
            }
            else
            {
                msgDic.Add(key, value);
            }

        }
        get
        {
            if (!msgDic.ContainsKey(key))
            {
                return null;
            }
            return msgDic[key];
        }
    }

    /// <summary>
    /// Senders keep one instance and resend it, so keys set earlier stay in the payload.
    /// </summary>
    public void send()
    {
        MessageCenter.instance.Dispatcher(this);
    }
}
