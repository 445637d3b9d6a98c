/// <summary>
/// Base listener with empty virtual handlers. Subclasses override only the connection, error and
/// received-packet events they need.
/// </summary>
public class INetworkEventListener
{

    public virtual void OnConnect()
    {

    }
    public virtual void OnConnectTimeout()
    {

    }
    public virtual void OnError(int nError)
    {

    }
    public virtual void OnRecvPacket(byte[] data)
    {

    }
    public virtual void OnDisconnect()
    {

    }
}
