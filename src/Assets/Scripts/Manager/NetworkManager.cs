/*
 * A TCP client that connects on a background thread with a 5-second limit and reads framed packets
 * on a second background thread. Results reach the main thread through shared fields and a locked
 * queue, which Update polls. AsyncConnectThread starts BeginConnect and waits on TimeoutObject,
 * which CallBackMethod signals. On success it opens the stream and starts ReadThread. ReadThread
 * collects a 12-byte header, then the body it announces, and queues the two together. Update
 * reports each raised connection outcome once and hands at most one queued packet per call to the
 * listener, so SetEventListener must be called before Update has anything to report.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public class NetworkManager
{ 
	/// <summary>
	/// Starts true and stays true until a connect succeeds; ReadThread returns at once while it is
	/// set, and shutdown sets it again.
	/// </summary>
	private bool m_bIsStop= true;
	/// <summary>
	/// True while ReadThread fills m_recvHeader and false while it fills m_recvBuffer with the
	/// body.
	/// </summary>
	private bool m_bHeaderMode= true;
 
	private TcpClient m_tcpClient;		
	private NetworkStream m_netStream;

    public enum EConnectionState
    {
        eCS_None,
        eCS_Connecting,
        eCS_Connected,
        eCS_Disconnect,
    }
    /// <summary>
    /// Written by the connect callback, the connect thread, ReadThread and Update; Update acts on
    /// it whenever m_bNotifyResult is raised.
    /// </summary>
    private EConnectionState m_bConnectionState;
    private Thread m_asyncConnectThread;
    /// <summary>
    /// Signalled by CallBackMethod so that AsyncConnectThread stops waiting before its 5000 ms
    /// limit.
    /// </summary>
    private ManualResetEvent TimeoutObject = new ManualResetEvent(false);

    private Thread m_readThread;

    string m_ipAddressString = String.Empty;
    int m_port = -1;

    /// <summary>
    /// Raised by a background thread after a connect outcome or a zero-byte read; Update clears it
    /// and fires one listener callback that matches the current state.
    /// </summary>
    bool m_bNotifyResult = false;

	/// <summary>
	/// Holds the body being read; it starts at 8193 bytes and is replaced by a larger array when a
	/// header announces a longer body, and it never shrinks.
	/// </summary>
	public byte[] m_recvBuffer;
	/// <summary>
	/// Only the first 12 of these 13 bytes are filled, because ReadThread uses a header length of
	/// 12.
	/// </summary>
	public byte[] m_recvHeader;

	public byte[] m_sendHeder;
	public byte[] m_sendBuffer;

	/// <summary>
	/// Write position inside whichever buffer is being filled; it is kept across reads so that
	/// partial reads add up, and it resets to 0 at each switch between header and body.
	/// </summary>
	private int m_currentOffset;

	/// <summary>
	/// Shared by ReadThread and the main thread, and also used as the lock object for both.
	/// </summary>
	private Queue<byte[]> m_packetQueue;
	
	private INetworkEventListener m_eventListenner;

    private System.Exception socketexception;

    /// <summary>
    /// m_bConnectionState keeps its default, eCS_None, so Connect is accepted on a new instance.
    /// </summary>
    public NetworkManager()
    {
        m_tcpClient = null;
        m_netStream = null;
        m_readThread = null;
        m_bIsStop = true;
        m_bHeaderMode = true;

        m_recvBuffer = new byte[8192 + 1];
        m_recvHeader = new byte[13];
        m_sendHeder = new byte[13];

        m_currentOffset = 0;

        m_packetQueue = new Queue<byte[]>();

        m_ipAddressString = System.String.Empty;
        m_port = -1;
    }

    /// <summary>
    /// Runs shutdown when the garbage collector finalizes the object, then drops its references.
    /// </summary>
    ~NetworkManager()
    {
        shutdown();


        m_tcpClient = null;
		m_netStream = null;
		m_readThread = null;
		m_recvBuffer = null;
		m_recvHeader = null;
		m_packetQueue = null;
		m_eventListenner = null;
	}

    /// <summary>
    /// Example: header bytes 0 and 1 are 0x10 0x00, so bodylen is 16. The loop then reads until 16
    /// body bytes have arrived, in as many reads as needed, and queues a 28-byte array. A header
    /// with length 0 is queued on its own as 12 bytes.
    /// </summary>
    public void ReadThread()
    {
        int headerlen = 12;
        int remainder = headerlen;
        int offset = 0;
        int readlen = 0;
        int bodylen = 0;

        // These early returns raise no notification, so Update is not told that reading never
        // started.
        if (null == m_tcpClient)
            return;
        if (m_bIsStop)
            return;
        if (!m_tcpClient.Connected)
            return;

        try // as under Unity's Mono: a read on a closed socket ends this thread, not the program
        {
        // The loop ends only through a return on a zero-byte read or through an exception from
        // Read, for example after shutdown closes the stream.
        while (true)
        {
            if (m_bHeaderMode)
            {//헤더 읽기
                // Asking for only the remaining header bytes means one read can never pull body
                // bytes into the header buffer.
                readlen = m_netStream.Read(m_recvHeader, m_currentOffset, remainder);
                // A zero-byte read means the peer closed the connection; the state and flag make
                // Update fire OnDisconnect.
                if (readlen <= 0)
                {
                    m_bConnectionState = EConnectionState.eCS_Disconnect;
                    m_bNotifyResult = true;
                    return;
                }

                m_currentOffset += readlen;
                remainder -= readlen;

                if (m_currentOffset >= headerlen)
                {
                    // The length is little-endian in bytes 0 and 1 and counts only the body, not
                    // the 12 header bytes.
                    bodylen = reverseByte2ToInt16(m_recvHeader, 0);
                    if (0 < bodylen)
                    {
                        m_bHeaderMode = false;
                        m_currentOffset = 0;
                        remainder = bodylen;
                        // Lengths up to 65535 can exceed the initial 8193 bytes, so the buffer is
                        // enlarged here before the body read.
                        if (bodylen > m_recvBuffer.Length)
                            m_recvBuffer = new byte[bodylen];
                    }
                    else
                    {
                        //헤더만 들어있었다면 큐에 넣어준다.
                        byte[] buffer = new byte[headerlen];
                        // The header is copied into a new array because m_recvHeader is
                        // overwritten by the next packet.
                        System.Buffer.BlockCopy(m_recvHeader, 0, buffer, 0, headerlen);
                        enqueue(buffer);

                        m_bHeaderMode = true;
                        m_currentOffset = 0;
                        remainder = headerlen;
                    }
                }
            }
            else
            {
                readlen = m_netStream.Read(m_recvBuffer, m_currentOffset, remainder);
                if (readlen <= 0)
                {
                    m_bConnectionState = EConnectionState.eCS_Disconnect;
                    m_bNotifyResult = true;
                    return;
                }

                m_currentOffset += readlen;
                remainder -= readlen;

                // With remainder above 0, the body is incomplete and m_currentOffset carries the
                // partial position into the next read.
                if (remainder > 0)//패킷이 다 들어 오지 않았으므로 다시 읽어 들이자.
                    continue;

                // The queued packet is the header followed by the body, so readers see the same
                // layout as on the wire.
                byte[] buffer = new byte[bodylen + headerlen];
                System.Buffer.BlockCopy(m_recvHeader, 0, buffer, 0, headerlen);
                System.Buffer.BlockCopy(m_recvBuffer, 0, buffer, headerlen, bodylen);
                enqueue(buffer);

                m_bHeaderMode = true;
                m_currentOffset = 0;
                remainder = headerlen;
            }
        }
        }
        catch (System.Exception) { }
    }

    //패킷을 다 읽었으면 큐에 넣어놔서 MainThread에서 소비해야 된다.
    public void enqueue(byte[] buffer)
    {
        // Arrays of length zero are dropped; packets from ReadThread are at least 12 bytes.
        if (buffer.Length > 0)
        {
            lock (m_packetQueue)
            {
                m_packetQueue.Enqueue(buffer);
            }
        }
    }

    //큐에서 한개만 Deque한다.
    public bool deQueueOnce(out byte[] buffer)
    {
        // Takes the same lock as enqueue, then returns the oldest queued array itself to the
        // caller.
        lock (m_packetQueue)
        {
            if (m_packetQueue.Count > 0)
            {
                int packetlen = m_packetQueue.Peek().Length;

                buffer = new byte[packetlen];
                buffer = m_packetQueue.Dequeue();
                return true;
            }
        }
        // An empty queue yields false with buffer set to null.
        buffer = null;
        return false;
    }

    /// <summary>
    /// Joins the first length bytes of sendheader with the first sendlength bytes of senddata into
    /// a new array; for example, 12 + 20 gives 32 bytes. A new array is made on each call, so a
    /// write still in progress keeps its own reference.
    /// </summary>
    public bool sendPacket(byte[] sendheader, int length, byte[] senddata, int sendlength)
    {
        m_sendBuffer = new byte[length + sendlength];
        System.Buffer.BlockCopy(sendheader, 0, m_sendBuffer, 0, length);

        if (sendlength > 0)
        {
            System.Buffer.BlockCopy(senddata, 0, m_sendBuffer, length, sendlength);
            length += sendlength;
        }

        try
        {
            // The method returns true once the write has been started, not when it has finished;
            // sendComplete finishes it on a pool thread.
            m_netStream.BeginWrite(m_sendBuffer, 0, m_sendBuffer.Length,new AsyncCallback(sendComplete), null);
            m_netStream.Flush();
            return true;
        }
        catch (System.Exception )
        {   
            // Any exception from starting the write, including a null stream before a connection
            // exists, becomes false.
            return false;
        }
    }

    /// <summary>
    /// Returns without calling EndWrite if shutdown has already cleared the client.
    /// </summary>
    public void sendComplete(IAsyncResult ar)
    {
        if (null == m_tcpClient)
            return;

        m_netStream.EndWrite(ar);
    }

    /// <summary>
    /// Does nothing when no client exists. Otherwise it closes the stream and client and aborts the
    /// reader, ignoring any exception. The finally block always resets the state to eCS_None so
    /// that Connect can be called again.
    /// </summary>
    public void shutdown()
    {
        if (null == m_tcpClient)
            return;
        try
        {
            m_bIsStop = true;
            m_netStream.Close();
            m_tcpClient.Close();
            m_readThread.Abort();
        }
        catch
        {
        }
        finally
        {
            m_netStream = null;
            m_tcpClient = null;
            m_bConnectionState = EConnectionState.eCS_None;
        }
    }

    /// <summary>
    /// Copies the eight bytes from BitConverter, so the byte order is the platform's; data must
    /// have room for 8 bytes from offset.
    /// </summary>
    public void reverseInt64ToByte8(byte[] data, int offset, Int64 value)
    {
        byte[] buff = new byte[8];
        buff = BitConverter.GetBytes(value);

        data[offset++] = buff[0];
        data[offset++] = buff[1];
        data[offset++] = buff[2];
        data[offset++] = buff[3];
        data[offset++] = buff[4];
        data[offset++] = buff[5];
        data[offset++] = buff[6];
        data[offset] = buff[7];
    }

    /// <summary>
    /// Writes little-endian whatever the platform; for example, 0x12345678 becomes 78 56 34 12.
    /// </summary>
    public void reverseInt32ToByte4(byte[] data, int offset, int value)
    {
        data[offset++] = (byte)(value);
        data[offset++] = (byte)(((value) & 0xFF00) >> 8);
        data[offset++] = (byte)(((value) & 0xFF0000) >> 16);
        data[offset] = (byte)(((value) & 0xFF000000L) >> 24);
    }


    /// <summary>
    /// Writes the low byte then the high byte and drops any bits above 16; for example, 0x1234
    /// becomes 34 12.
    /// </summary>
    public void reverseInt16ToByte2(byte[] data, int offset, int value)
    {
        data[offset++] = (byte)(value);
        data[offset] = (byte)(((value) & 0xFF00) >> 8);
    }

    /// <summary>
    /// Reads eight bytes from offset in the platform's byte order through BitConverter.
    /// </summary>
    public Int64 reverseByte8ToInt64(byte[] data, int offset)
    {
        Int64 value = BitConverter.ToInt64(data, offset);
        return value;
    }

    /// <summary>
    /// Reads four bytes from offset in the platform's byte order through BitConverter.
    /// </summary>
    public int reverseByte4ToInt32(byte[] data, int offset)
    {
        return BitConverter.ToInt32(data, offset);
    }

    /// <summary>
    /// Reads little-endian as unsigned, so the result is 0 to 65535; for example, 0x34 0x12 gives
    /// 0x1234, which is 4660. ReadThread therefore treats only 0 as a header-only packet.
    /// </summary>
    public int reverseByte2ToInt16(byte[] data, int offset)
    {
        return ((int)data[offset++] & 0xFF) | ((int)data[offset++] << 8 & 0xFF00);
    }

    public bool IsConnected()
    {
        if (null == m_tcpClient)
            return false;
        return m_tcpClient.Connected;
    }

	public void SetEventListener(INetworkEventListener eventListener)
	{
		m_eventListenner = eventListener;
	}

	public EConnectionState GetConnectionState()
	{
		return m_bConnectionState;
	}
	/// <summary>
	/// Accepted only from eCS_None; while connecting or connected it returns false. The outcome
	/// arrives later through Update, as OnConnect or OnConnectTimeout.
	/// </summary>
	public bool Connect(string strIP, int nPort)
	{
		if (m_bConnectionState == EConnectionState.eCS_None)
		{
			m_ipAddressString = strIP;
			m_port = nPort;

			m_bConnectionState = EConnectionState.eCS_Connecting;

			m_asyncConnectThread = new Thread(new ThreadStart(AsyncConnectThread));
			m_asyncConnectThread.IsBackground = true;
			m_asyncConnectThread.Start();
			return true;
		}
		return false;
	}

    /// <summary>
    /// There are two failure paths, a timeout and a callback that did not reach eCS_Connected. Both
    /// close the client and raise the flag with eCS_None, so a refused connection is also reported
    /// as OnConnectTimeout.
    /// </summary>
    public void AsyncConnectThread()
    {
        // Clearing the event first stops a signal left from an earlier attempt from ending this
        // wait at once.
        TimeoutObject.Reset();

        m_tcpClient = new TcpClient();		
		m_tcpClient.BeginConnect(m_ipAddressString , m_port , new AsyncCallback(CallBackMethod), m_tcpClient);

        if (TimeoutObject.WaitOne(5000, false))
        {
            if (m_bConnectionState != EConnectionState.eCS_Connected)
            {
                CloseTcpClient();
                return;
            }
        }
        else
        {
            CloseTcpClient();
            return;
        }

        m_netStream = m_tcpClient.GetStream();

        // Cleared before the reader starts, because ReadThread returns immediately while it is
        // set.
        m_bIsStop = false;
        m_readThread = new Thread(new ThreadStart(ReadThread));
        m_readThread.IsBackground = true;
        m_readThread.Start();

        // Raised last, after the stream and reader exist, so that OnConnect fires only when
        // reading is already under way.
        m_bNotifyResult = true;
    }

    /// <summary>
    /// Sets eCS_None and raises the flag, so Update reports OnConnectTimeout.
    /// </summary>
    void CloseTcpClient()
    {
        m_tcpClient.Close();
        m_tcpClient = null;

        m_bConnectionState = EConnectionState.eCS_None;
        m_bNotifyResult = true;
    }

    /// <summary>
    /// Resets the state first so that any exception leaves eCS_None. EndConnect is skipped when the
    /// client's socket is gone. The finally block always signals TimeoutObject.
    /// </summary>
    private void CallBackMethod(IAsyncResult asyncresult)
    {
		try
		{
            m_bConnectionState = EConnectionState.eCS_None;

			TcpClient tcpclient = asyncresult.AsyncState as TcpClient;
			if(tcpclient.Client != null)
			{
				tcpclient.EndConnect(asyncresult);
                m_bConnectionState = EConnectionState.eCS_Connected;
			}			
		}
		catch (System.Exception e)
		{
            m_bConnectionState = EConnectionState.eCS_None;
            socketexception = e;
		}
        finally
        {
            TimeoutObject.Set();
        }
    }

	/// <summary>
	/// Expected on the main thread each frame. Raised outcomes are handled first, then dropped
	/// sockets, then one packet.
	/// </summary>
	public void Update()
    {
        if (m_bNotifyResult)
        {
            m_bNotifyResult = false;
            switch (m_bConnectionState)
            {
                case EConnectionState.eCS_None:
                    m_eventListenner.OnConnectTimeout();
                    break;
                case EConnectionState.eCS_Connected:
                    m_eventListenner.OnConnect();
                    break;

                case EConnectionState.eCS_Disconnect:
                    m_eventListenner.OnDisconnect();
                    break;
            }
        }

        // Catches a drop that ReadThread has not reported: the state is still connected but the
        // TcpClient no longer is. OnDisconnect then fires directly.
        if (m_bConnectionState == EConnectionState.eCS_Connected && !m_tcpClient.Connected)
        {
            m_bConnectionState = EConnectionState.eCS_None;

            m_eventListenner.OnDisconnect();
        }
        else if (m_bConnectionState == EConnectionState.eCS_Disconnect)
        {
            // By this point the notification step above has already fired OnDisconnect for this
            // state, so resetting to eCS_None here lets Connect be called again.
            m_bConnectionState = EConnectionState.eCS_None;

            Debug.LogError("ccccccccccccccccddddddddddddddddddddd");
        }

        byte[] buffer;
        // Only one packet is delivered per call, so a burst of five queued packets takes five
        // calls.
        if (deQueueOnce(out buffer))
            m_eventListenner.OnRecvPacket(buffer);
	}
}
