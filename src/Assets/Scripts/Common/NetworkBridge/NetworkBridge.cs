/*
 * Wraps one NetworkManager connection, to either the game server or the billing server as chosen
 * by Init, and turns it into typed request and reply calls. Each send_ method fills the shared
 * m_packetWriter in the field order the server expects, and SendPacket puts a header in front and
 * hands both to the manager. Incoming frames reach OnRecvPacket through the INetworkEventListener
 * callbacks, where the header is split off and the payload is sent through the m_recvFunc table to
 * the matching recv_ handler. Most handlers read a leading result code, copy fields into GlobalObj
 * state, and then fire SwEventManager events or show dialogs. The connect, timeout and disconnect
 * callbacks drive the login state machine and automatic retries, and Run must be called regularly
 * to pump the manager and send keep-alives.
 */
using System.Collections;
using System.Text;
using System;
using System.Collections.Generic;


using UnityEngine;


/// <summary>
/// One instance owns at most one NetworkManager at a time and replaces it on every Connect. The
/// same reader and writer objects are reused by every packet, so sends and receives are expected to
/// happen one at a time on the calling thread.
/// </summary>
public class NetworkBridge : INetworkEventListener
{
	/// <summary>
	/// Chooses which server the bridge talks to. eT_Game is 1 and eT_Billing follows as 2. The type
	/// decides the branches taken in OnConnect and OnConnectTimeout, whether Run sends keep-alives,
	/// and whether Disconnect sends a logout first.
	/// </summary>
	public enum EType
	{
		eT_Game = 1,
		eT_Billing,
	}

	/// <summary>
	/// Parameterless callback stored by the four-argument Connect and called from OnConnect only
	/// when the bridge is eT_Billing.
	/// </summary>
	public delegate void NetworkBridge_cb();

	/// <summary>
	/// Signature shared by every recv_ handler: the packet type read from the header, and a copy of
	/// the payload, which is null when the header length is not positive.
	/// </summary>
	private delegate void RecvFunc( int type, byte[] data );

	/// <summary>
	/// Stays eT_Game until Init changes it, so a bridge that never calls Init behaves as a game
	/// connection.
	/// </summary>
	private EType m_eType = EType.eT_Game;			// 통신사 구분
	
	/// <summary>
	/// A new manager is created by each Connect and dropped by Disconnect. Null means no
	/// connection, and both IsConnected and SendPacket check for null before anything else.
	/// </summary>
	private NetworkManager m_networkManager;

	/// <summary>
	/// Kept separate from the payload writer so SendPacket can build the header while the payload
	/// bytes are still held in m_packetWriter.
	/// </summary>
	private PacketWriter m_packetHeaderWriter = new PacketWriter();
	/// <summary>
	/// Shared payload buffer for every send_ method. Each method resets it first, so building two
	/// packets at the same time would mix their bytes.
	/// </summary>
	private PacketWriter m_packetWriter = new PacketWriter();
	/// <summary>
	/// One reader is reused for the header in OnRecvPacket and then for the payload in each
	/// handler. Each SetData call repoints it and discards the previous read position.
	/// </summary>
	private PacketReader m_packetReader = new PacketReader();
	
	/// <summary>
	/// Remembered by Connect so that Reconnect can repeat the last target. The address is null and
	/// the port is 0 until the first Connect.
	/// </summary>
	private string m_reconnectIP;             // 재연결시 사용하기 위해
	private int m_reconnectPort;              // 재연결시 사용하기 위해

	/// <summary>
	/// Maps a packet type to its RecvFunc. It is filled once in the constructor and read for every
	/// received frame.
	/// </summary>
	private Hashtable m_recvFunc;				// recvfrom 호출시마다 if() switch() 비교하지 않도록 패킷별 수신 함수 등록

	private NetworkBridge_cb m_cbConnect;		// 연결 콜백
	/// <summary>
	/// Used only in the billing branch of OnConnectTimeout. When true, the timeout dialog's OK
	/// button ends the game through OnDisconnectOk.
	/// </summary>
	private bool m_bTimeoutQuit;				// 연결 실패시 종료 여부

	/// <summary>
	/// Holds the Time.time of the connect or of the last successful send. Run compares against it
	/// to space out keep-alives. Received packets do not update it.
	/// </summary>
	private float m_fLastPacketTime;			// 패킷 도달 시간
	
	/// <summary>
	/// Counts automatic retries after a timeout. It is reset on a successful connect and when
	/// retries run out. Values 0 and 1 allow another retry, and 2 stops retrying.
	/// </summary>
	private int	m_nReconnectTryCnt = 0;			// 연결 타임아웃 하면 2번 더 연결하고 뿌림

	#region Constructor Destructor
	/// <summary>
	/// Registers one handler for each incoming packet type. Hashtable.Add throws on a duplicate
	/// key, so each PacketInfo constant may appear only once. A type missing from this list is
	/// dropped without error by OnRecvPacket.
	/// </summary>
	public NetworkBridge()
	{
		m_recvFunc = new Hashtable();
		m_recvFunc.Add( PacketInfo.CG_GATE_INFO, new RecvFunc( recv_CG_GATE_INFO ) );
		m_recvFunc.Add( PacketInfo.CG_LOGIN, new RecvFunc( recv_CG_LOGIN ) );
		m_recvFunc.Add( PacketInfo.CG_USER_RECONNECT, new RecvFunc( recv_CG_USER_RECONNECT ) );
		m_recvFunc.Add( PacketInfo.CG_USER_NAME, new RecvFunc( recv_CG_USER_NAME ) );
		m_recvFunc.Add( PacketInfo.CG_LOGOUT, new RecvFunc( recv_CG_LOGOUT ) );
		m_recvFunc.Add( PacketInfo.CG_USER_DATA, new RecvFunc( recv_CG_USER_DATA ) );
		m_recvFunc.Add( PacketInfo.CG_MISSION_LIST, new RecvFunc( recv_CG_MISSION_LIST ) );
		m_recvFunc.Add( PacketInfo.CG_USER_INFO, new RecvFunc( recv_CG_USER_INFO ) );
		m_recvFunc.Add( PacketInfo.CG_USER_CHARGE, new RecvFunc( recv_CG_USER_CHARGE ) );
		m_recvFunc.Add( PacketInfo.CG_USER_MATCH, new RecvFunc( recv_CG_USER_MATCH ) );
		m_recvFunc.Add( PacketInfo.CG_USER_UPDATE, new RecvFunc( recv_CG_USER_UPDATE ) );
		m_recvFunc.Add( PacketInfo.CG_BUY_ROBOT, new RecvFunc( recv_CG_BUY_ROBOT ) );
		m_recvFunc.Add( PacketInfo.CG_SEL_ROBOT, new RecvFunc( recv_CG_SEL_ROBOT ) );
		m_recvFunc.Add( PacketInfo.CG_CARD_LIST, new RecvFunc( recv_CG_CARD_LIST ) );
		m_recvFunc.Add( PacketInfo.CG_ADD_CARD, new RecvFunc( recv_CG_ADD_CARD ) );
		m_recvFunc.Add( PacketInfo.CG_DEL_CARD, new RecvFunc( recv_CG_DEL_CARD ) );
		m_recvFunc.Add( PacketInfo.CG_SEL_CARD, new RecvFunc( recv_CG_SEL_CARD ) );
		m_recvFunc.Add( PacketInfo.CG_BUY_CARD, new RecvFunc( recv_CG_BUY_CARD ) );
		m_recvFunc.Add( PacketInfo.CG_SELL_CARD, new RecvFunc( recv_CG_SELL_CARD ) );
		m_recvFunc.Add( PacketInfo.CG_UPGRADE_CARD, new RecvFunc( recv_CG_UPGRADE_CARD ) );
		m_recvFunc.Add( PacketInfo.CG_COMBINE_CARD, new RecvFunc( recv_CG_COMBINE_CARD ) );
		m_recvFunc.Add( PacketInfo.CG_CHARGE_COIN, new RecvFunc( recv_CG_CHARGE_COIN ) );
		m_recvFunc.Add( PacketInfo.CG_ACHIEVE_QUEST, new RecvFunc( recv_CG_ACHIEVE_QUEST ) );
		m_recvFunc.Add( PacketInfo.CG_DAILY_QUEST, new RecvFunc( recv_CG_DAILY_QUEST ) );
		m_recvFunc.Add( PacketInfo.CG_WEEK_QUEST, new RecvFunc( recv_CG_WEEK_QUEST ) );
		m_recvFunc.Add( PacketInfo.CG_EVENT_LIST, new RecvFunc( recv_CG_EVENT_LIST ) );
		m_recvFunc.Add( PacketInfo.CG_CLEAR_EVENT, new RecvFunc( recv_CG_CLEAR_EVENT ) );
		m_recvFunc.Add( PacketInfo.CG_FRIEND_LIST, new RecvFunc( recv_CG_FRIEND_LIST ) );
		m_recvFunc.Add( PacketInfo.CG_ADD_FRIEND, new RecvFunc( recv_CG_ADD_FRIEND ) );
		m_recvFunc.Add( PacketInfo.CG_DEL_FRIEND, new RecvFunc( recv_CG_DEL_FRIEND ) );
		m_recvFunc.Add( PacketInfo.CG_MEMO_LIST, new RecvFunc( recv_CG_MEMO_LIST ) );
		m_recvFunc.Add( PacketInfo.CG_SEND_MEMO, new RecvFunc( recv_CG_SEND_MEMO ) );
		m_recvFunc.Add( PacketInfo.CG_RECV_MEMO, new RecvFunc( recv_CG_RECV_MEMO ) );
		m_recvFunc.Add( PacketInfo.CG_DEL_MEMO, new RecvFunc( recv_CG_DEL_MEMO ) );
		m_recvFunc.Add( PacketInfo.CG_NOTIFICATION, new RecvFunc( recv_CG_NOTIFICATION ) );
		m_recvFunc.Add( PacketInfo.CG_SEND_ITEM, new RecvFunc( recv_CG_SEND_ITEM ) );
		m_recvFunc.Add( PacketInfo.CG_LIVE_CHECK, new RecvFunc( recv_CG_LIVE_CHECK ) );
		m_recvFunc.Add( PacketInfo.CG_RECOMMEND_LIST, new RecvFunc( recv_CG_RECOMMEND_LIST ) );
		m_recvFunc.Add( PacketInfo.CG_GAME_START, new RecvFunc( recv_CG_GAME_START ) );
		m_recvFunc.Add( PacketInfo.CG_GAME_RESULT, new RecvFunc( recv_CG_GAME_RESULT ) );
		m_recvFunc.Add( PacketInfo.CG_REQ_ATTEND, new RecvFunc( recv_CG_REQ_ATTEND ) );
		m_recvFunc.Add( PacketInfo.CG_REG_REGID, new RecvFunc( recv_CG_REG_REGID ) );
		m_recvFunc.Add( PacketInfo.CG_USER_RECEIVE, new RecvFunc( recv_CG_USER_RECEIVE ) );
		m_recvFunc.Add( PacketInfo.CG_USER_INVITE, new RecvFunc( recv_CG_USER_INVITE ) );
		m_recvFunc.Add( PacketInfo.CG_BROADCASTING, new RecvFunc( recv_CG_BROADCASTING ) );
		m_recvFunc.Add( PacketInfo.CG_ADMIN_NOTICE, new RecvFunc( recv_CG_ADMIN_NOTICE ) );
		m_recvFunc.Add( PacketInfo.CG_MEMBER_SECESSION, new RecvFunc( recv_CG_MEMBER_SECESSION ) );		
		m_recvFunc.Add( PacketInfo.CG_EXP_CARD, new RecvFunc( recv_CG_EXP_CARD ) );			
		m_recvFunc.Add( PacketInfo.CG_RANKING_LIST, new RecvFunc( recv_CG_RANKING_LIST ) );			
		m_recvFunc.Add( PacketInfo.CG_OPEN_MISSION, new RecvFunc( recv_CG_OPEN_MISSION ) );	

		// Receipt replies from the billing server go into the same table, so one dispatch path
		// serves both bridge types.
		m_recvFunc.Add( PacketInfo.CB_RECEIPT_GOOGLE, new RecvFunc( recv_CB_RECEIPT_GOOGLE ) );
		m_recvFunc.Add( PacketInfo.CB_RECEIPT_APPLE, new RecvFunc( recv_CB_RECEIPT_APPLE ) );
		m_recvFunc.Add( PacketInfo.CB_RECEIPT_NAVER, new RecvFunc( recv_CB_RECEIPT_NAVER ) );			
		
		// A scene restart broadcast through SwEventManager tears down this connection through
		// OnRestartScene.
		SwEventManager.instance.AddListener("EVENT_NOTIFY_RESTARTSCENE", new SwEvent_void(this.OnRestartScene));
	}
	/// <summary>
	/// Handles the scene-restart event. Disconnect may send a logout first, depending on the bridge
	/// type and the login state.
	/// </summary>
	void OnRestartScene()
	{
		Disconnect();
	}
	/// <summary>
	/// Runs during garbage collection. It empties the handler table and releases the manager
	/// reference.
	/// </summary>
	~NetworkBridge()
	{
		m_recvFunc.Clear();
		m_networkManager = null;
	}
	#endregion

	#region Public Method
	/// <summary>
	/// Call this before Connect when the bridge is meant for billing. Without it the bridge behaves
	/// as a game connection.
	/// </summary>
	public void Init( EType eType )
	{
		m_eType = eType;
	}
	// 연결 성공시 콜백
	public override void OnConnect()
	{
		// A successful connect clears the retry count, so a later timeout gets two fresh automatic
		// retries.
		m_nReconnectTryCnt = 0;

		if( m_eType == EType.eT_Game )
		{
			// Starts the 120-second keep-alive interval from the moment of connection, so Run does
			// not fire a live check right after login.
			m_fLastPacketTime = Time.time;

			// 첫 로그인 이라면 로컬라이징 서버에서 데이터를 받아오고, 
			// 재로그인 이라면 게임서버로 재접속한다.
			if( GlobalObj.bFirstLogin == true )
			{
				// On the first login, control passes to the login state machine, which moves on to
				// gate info. Every later connect resends the credentials with
				// send_CG_USER_RECONNECT instead.
				GlobalObj.loginMng.SetNextState( CommonDef.ELoginState.eLS_GetGateInfoFromServer );
			}
			else
			{
				send_CG_USER_RECONNECT();
			}
		}
		else if( m_eType == EType.eT_Billing )
		{
			// Billing callers supply this through the four-argument Connect. The two-argument
			// Connect keeps whatever callback was stored before, so an old callback can fire
			// again.
			if( m_cbConnect != null )
			{
				m_cbConnect();
			}
		}
		
		// The progress panel is hidden once connected, whatever the bridge type.
		GlobalObj.progressPanel.Hide();	
	}

	// 연결 타임 아웃
	public override void OnConnectTimeout()
	{
		// The spinner is hidden first, so that a dialog shown afterwards is visible and a retry
		// can show the spinner again through OnConnectTimeoutOk.
		GlobalObj.progressPanel.Hide();

		if( m_eType == EType.eT_Game )
		{
			// 첫로그인으로 실패해도 타임아웃 나면 2번더 연결 시도한다.
			if( true == GlobalObj.bFirstLogin )
			{
				// 처음 로그인 해서 접속했는데 3번까지 연결 안되면 뿌린다.
				if( m_nReconnectTryCnt < 2 )
				{
					// Trace: the first timeout moves the count from 0 to 1 and retries, and the
					// second from 1 to 2 and retries. The third sees 2, resets it and gives up.
					// That makes at most three attempts in a row.
					m_nReconnectTryCnt++;
					
					OnConnectTimeoutOk();
				}
				else
				{
					// Resetting here gives the next attempt the user starts two automatic retries
					// again.
					m_nReconnectTryCnt = 0;

					// 3번까지 실패하면 최종 글로벌 서버 연결로 돌아간다.
					GlobalObj.loginMng.SetNextState( CommonDef.ELoginState.eLS_WaitTouch );

					GlobalObj.infoDlgMng.ShowDialog( "#UI_INFODLG_MSG_ERROR_CONNECT_TIMEOUT", InfoDlgPanel.EBtnStyle.eST_Ok );
				}
			}
			else
			{
				// After the first login, retries happen automatically only while the RockManLobby
				// scene is loaded. In any other scene a timeout does nothing beyond hiding the
				// spinner.
				if( Application.loadedLevelName == "RockManLobby" )
				{
					// 맵 선택창 상태일경우 자동으로 2번 재연결 시도한다.
					if( m_nReconnectTryCnt < 2 )
					{
						m_nReconnectTryCnt++;
					
						OnConnectTimeoutOk();
					}
					else
					{
						m_nReconnectTryCnt = 0;
						
						// After two failed retries the user can retry by hand. The dialog's OK
						// button calls OnConnectTimeoutOk, which connects again while the counter
						// is 0, so another two automatic retries follow if that attempt also times
						// out.
						GlobalObj.infoDlgMng.ShowDialog( "#UI_INFODLG_MSG_ERROR_CONNECT_TIMEOUT_TRY_OVER", InfoDlgPanel.EBtnStyle.eST_Ok, OnConnectTimeoutOk, null, null );					

					}
				}
				else
				{
					// 자동으로 재연결을 시도하지 않는 상황 게임룸, 정산하기와 같은 MapID가 없는 상황이다.
				}
			}
		}
		else if( m_eType == EType.eT_Billing )
		{
			// For billing, m_bTimeoutQuit chooses between a dialog that ends the game and a plain
			// error dialog that leaves the app running.
			if( m_bTimeoutQuit )
			{			
				GlobalObj.infoDlgMng.ShowDialog( "#UI_INFODLG_MSG_ERROR_CONNECT_TIMEOUT_CLOSE", InfoDlgPanel.EBtnStyle.eST_Ok, OnDisconnectOk, null, null );
			}
			else
			{				
				GlobalObj.infoDlgMng.ShowDialog( "#UI_INFODLG_MSG_ERROR_CONNECT_TIMEOUT", InfoDlgPanel.EBtnStyle.eST_Ok );
			}
		}
	}
	/// <summary>
	/// Shared by automatic retries and dialog buttons. It shows the spinner and connects to
	/// MobileDef's game server address and port, not to m_reconnectIP, even when the bridge last
	/// connected somewhere else.
	/// </summary>
	void OnConnectTimeoutOk()
	{	
		GlobalObj.progressPanel.Show();
		
		// 타임아웃시 자동으로 재접속 할때 이용됨
		Connect( MobileDef.sGameServerIP, MobileDef.nGameServerPort );
	}
	// 서버로부터 끊어졌을때(강제 또는 클라이언트에서 actvie close시)
	public override void OnDisconnect()
	{	
		// This branch does not check m_eType, so the same first-login and lobby rules apply to any
		// bridge that loses its connection. During the first login, any disconnect ends with the
		// quit event once OK is pressed.
		if( true == GlobalObj.bFirstLogin )
		{			
			GlobalObj.infoDlgMng.ShowDialog( "#UI_INFODLG_MSG_ERROR_CONNECT_TIMEOUT_CLOSE", InfoDlgPanel.EBtnStyle.eST_Ok, OnDisconnectOk, null, null );					
		}
		else
		{
			if( Application.loadedLevelName == "RockManLobby" )
			{
				// In the lobby scene, OK reconnects to the game server through OnConnectTimeoutOk.
				// In other scenes nothing is shown and no reconnect is attempted.
				GlobalObj.infoDlgMng.ShowDialog( "#UI_INFODLG_MSG_ERROR_DISCONNECT", InfoDlgPanel.EBtnStyle.eST_Ok, OnConnectTimeoutOk, null, null );	
			}
			else
			{
				// 자동으로 재연결을 시도하지 않는 상황 게임룸, 정산하기와 같은 MapID가 없는 상황이다.
			}

		}		
	}
	/// <summary>
	/// Fires EVENT_QUIT_GAME with the same first argument that recv_CG_MEMBER_SECESSION uses for
	/// leaving the game.
	/// </summary>
	void OnDisconnectOk()
	{			
		SwEventManager.instance.FireEvent( true, "EVENT_QUIT_GAME" );
	}
	/// <summary>
	/// Errors reported by NetworkManager get no handling here. Connection loss is handled through
	/// OnDisconnect and OnConnectTimeout.
	/// </summary>
	public override void OnError( int nError )
	{
	}
	/// <summary>
	/// Expects one whole frame per call: a header of MAX_HEADER_SIZE bytes that starts with the
	/// payload length and the packet type, followed by the payload. A null frame, or one shorter
	/// than a header, is dropped.
	/// </summary>
	public override void OnRecvPacket( byte[] data )
	{
		int headerSize = (int)NetworkDef.NET_DEFINE.MAX_HEADER_SIZE;
		if( data == null || data.Length < headerSize )
			return;

		// The reader is pointed at the whole frame only long enough to read the length and the
		// type. Each handler then repoints it at the payload copy.
		m_packetReader.SetData( data );		
		// The length and type are read in the same order SendPacket writes them. Any length that
		// is not positive leaves packetData null, and the handler still runs.
		int len = m_packetReader.GetInt16();
		int type = (int)m_packetReader.GetUInt16();		
		byte[] packetData = null;
		if ( 0 < len )
		{
			// A declared length larger than the bytes actually received drops the frame. Bytes
			// beyond the declared length are ignored. For example, a frame that holds the header
			// plus 8 bytes accepts a length of 8 or less.
			if( data.Length - headerSize < len )
				return;

			// The copy is one byte longer than the payload, and that trailing byte stays zero.
			packetData = new byte[len + 1];
			Buffer.BlockCopy( data, (int)NetworkDef.NET_DEFINE.MAX_HEADER_SIZE, packetData, 0, len );
		}
		
		// Unregistered types are dropped without error. The int type is boxed for the lookup, and
		// Hashtable matches only keys whose boxed value and type both equal the registered
		// PacketInfo key.
		if( m_recvFunc.ContainsKey( type ) == true )
		{
			((RecvFunc)m_recvFunc[type])( type, packetData );
		}
	}
	
	/// <summary>
	/// Must be called regularly by the owner. It pumps NetworkManager.Update and, for a logged-in
	/// game bridge, sends a keep-alive after 120 idle seconds.
	/// </summary>
	public void Run()
	{
		if( m_networkManager != null )
		{
			// Nothing runs while no manager exists, so Run is safe to call before Connect or after
			// Disconnect.
			m_networkManager.Update();

			// 모바일은 게임서버로 접속했고, 로그인 처리 후 패킷 수발신시 2분 대기
			if( ( m_eType == EType.eT_Game )&& 
				( IsConnected() == true )&&
				( GlobalObj.loginMng.IsCurState( CommonDef.ELoginState.eLS_Completed ) == true ) &&
				( 120.0f <= Time.time - m_fLastPacketTime ) )
			{
				// Example: if the last successful send was at Time.time 300, the check fires once
				// Time.time reaches 420. The time is stamped before sending, so even a failed live
				// check waits another full 120 seconds.
				m_fLastPacketTime = Time.time;
				
				send_CG_LIVE_CHECK();
			}
		}
	}


	/// <summary>
	/// Stores the callback and the timeout behaviour before connecting, so OnConnect and
	/// OnConnectTimeout can use them. Both stay set for later two-argument Connect and Reconnect
	/// calls.
	/// </summary>
	public bool Connect( string ipString, int port, NetworkBridge_cb cb, bool timeoutQuit )
	{
		m_cbConnect = cb;
		m_bTimeoutQuit = timeoutQuit;

		return Connect( ipString, port );
	}

	// 연결
	public bool Connect( string ipString, int port )
	{
		// 이미 연결된 상태라면 Disconnect 시킴
		Disconnect();
		
		// Disconnect runs first, so a connected game bridge past eLS_GetUserInfo sends CG_LOGOUT
		// on the old connection before shutting it down. A new manager is then created for every
		// attempt, automatic retries included.
		m_networkManager = new NetworkManager();
		// Registered before connecting, so this bridge receives the new manager's connect,
		// timeout, disconnect and packet callbacks.
		m_networkManager.SetEventListener( this );

		// 리커넥트을 위해
		m_reconnectIP = ipString;
		m_reconnectPort = port;

		// Returns NetworkManager.Connect's result unchanged. A timeout is reported later through
		// OnConnectTimeout, not through this return value.
		return m_networkManager.Connect( ipString, port );
	}

	/// <summary>
	/// Repeats the last Connect target and keeps the stored callback and timeout flag. Before any
	/// Connect the stored address is null and the port is 0.
	/// </summary>
	public bool Reconnect()
	{
		return Connect( m_reconnectIP, m_reconnectPort );
	}
	
	// 해제
	public void Disconnect()
	{
		// 로그인 이후 서버로부터 Disconnect 되었을 는 logout 패킷을 보내지 않는다.
		if( ( m_eType == EType.eT_Game )&&( GlobalObj.loginMng.GetCurState() > CommonDef.ELoginState.eLS_GetUserInfo ) )
		{
			// The enum comparison uses declaration order, so only login states declared after
			// eLS_GetUserInfo send a logout. With no manager, SendPacket returns false, so the
			// logout attempt just fails.
			send_CG_LOGOUT();
		}

		if( m_networkManager != null )
		{
			// The reference is cleared right after shutdown, so IsConnected and SendPacket report
			// no connection immediately.
			m_networkManager.shutdown();
			m_networkManager = null;
		}
	}

	// 접속 상태 확인
	public bool IsConnected()
	{
		// Reports false while no manager exists. Otherwise it passes on the manager's own view of
		// the connection.
		if( m_networkManager == null )
			return false;

		return m_networkManager.IsConnected();
	}

	// 패킷 보내기
	public bool SendPacket( ushort nPacketType, byte[] data, int nDataSize )
	{
		// Refuses to send when there is no manager or the manager's state is eCS_None. Any other
		// state is passed on to sendPacket.
		if( m_networkManager == null )
			return false;

		if( m_networkManager.GetConnectionState() == NetworkManager.EConnectionState.eCS_None )
			return false;

		// Header order is payload size, packet type, then two zero Int32 fields, all written into
		// the separate header writer. The size is cast to ushort, so nDataSize must fit in 16
		// bits.
		m_packetHeaderWriter.Reset();
		m_packetHeaderWriter.SetInt16( (ushort)nDataSize );
		m_packetHeaderWriter.SetInt16( nPacketType );
		m_packetHeaderWriter.SetInt32( 0 );
		m_packetHeaderWriter.SetInt32( 0 );
		// MAX_HEADER_SIZE is passed as the header length whatever the writer produced. The payload
		// and its size go alongside, and null with 0 sends a frame that is only a header.
		if( m_networkManager.sendPacket( m_packetHeaderWriter.GetData(), (int)NetworkDef.NET_DEFINE.MAX_HEADER_SIZE, data, nDataSize ) )
		{
			// Only successful sends push back the keep-alive timer that Run checks.
			m_fLastPacketTime = Time.time;
			
			return true;
		}
		return false;
	}


	
	// C# => utf8(like php) => byte 배열로 변환
	byte[] StringToBytes( string text )
	{
		// UTF8Encoding.GetBytes adds no byte-order mark, no length prefix and no terminator, so
		// the packet writer's SetBytes decides how the bytes are framed.
		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();		
		return encoding.GetBytes( text );
	}

	#endregion

#region Send Packet Method
	// CG_GATE_INFO
	public bool send_CG_GATE_INFO()
	{
		// Sends the platform type and four client version numbers from MobileDef.ADVersion in a
		// fixed order. The OS field is always ePT_Android, whatever the device. recv_CG_GATE_INFO
		// reads the matching server versions.
		m_packetWriter.Reset();
		m_packetWriter.SetInt32( (int)CommonDef.EPlatformType.ePT_Android ); // os type
		m_packetWriter.SetInt32( MobileDef.ADVersion.nApp );                 // 앱 버전
		m_packetWriter.SetInt32( MobileDef.ADVersion.nPlatform );            // 플랫폼 버전
		m_packetWriter.SetInt32( MobileDef.ADVersion.nBuild );               // 기획 버전
		m_packetWriter.SetInt32( MobileDef.ADVersion.nAssetBundle );         // 어셋번들 버전
		
		return SendPacket( PacketInfo.CG_GATE_INFO, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}

	// CG_LOGIN
	public bool send_CG_LOGIN()
	{
		m_packetWriter.Reset();
		
		// The device's unique identifier is encoded as UTF-8 and written with SetBytes. The fields
		// on either side of it are fixed literals.
		byte[] deviceID = StringToBytes( SystemInfo.deviceUniqueIdentifier.ToString() );

		m_packetWriter.SetInt32( 5 );										// os type
		m_packetWriter.SetBytes( deviceID );				// 단말 ID(16BYTE), 에뮬레이터 테스트가 16byte 이상이라 처리
		m_packetWriter.SetInt64( 1234567890L );              				// 카카오비번(8BYTE)
		
		return SendPacket( PacketInfo.CG_LOGIN, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}

	// CG_USER_RECONNECT
	public bool send_CG_USER_RECONNECT()
	{
		// Same payload layout as send_CG_LOGIN; only the packet type differs. OnConnect sends this
		// on every connect after the first login.
		m_packetWriter.Reset();
		
		byte[] deviceID = StringToBytes( SystemInfo.deviceUniqueIdentifier.ToString() );

		m_packetWriter.SetInt32( 5 );										// os type
		m_packetWriter.SetBytes( deviceID );				// 단말 ID(16BYTE), 에뮬레이터 테스트가 16byte 이상이라 처리
		m_packetWriter.SetInt64( 1234567890L );              				// 카카오비번(8BYTE)
		
		return SendPacket( PacketInfo.CG_USER_RECONNECT, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}
	
	// CG_USER_NAME
	public bool send_CG_USER_NAME( string name )
	{
		m_packetWriter.Reset();
		
		// The name is written with the writer's UTF-8 string helper. On success, recv_CG_USER_NAME
		// moves login on to eLS_GetUserInfo.
		m_packetWriter.SetStringToUTF8( name );
		
		return SendPacket( PacketInfo.CG_USER_NAME, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}

	// CG_LOGOUT
	public bool send_CG_LOGOUT()
	{
		// A packet with only a header. Disconnect sends it automatically once login has passed
		// eLS_GetUserInfo.
		return SendPacket( PacketInfo.CG_LOGOUT, null, 0 );
	}
	
	// CG_USER_DATA
	public bool send_CG_USER_DATA()
	{
		return SendPacket( PacketInfo.CG_USER_DATA, null, 0 );
	}
		
	// CG_USER_INFO
	public bool send_CG_USER_INFO( long lUserID )
	{
		// The spinner is shown before sending, whether or not the send succeeds. recv_CG_USER_INFO
		// hides it when a reply arrives.
		GlobalObj.progressPanel.Show();
		
		m_packetWriter.Reset();
		
		m_packetWriter.SetInt64( lUserID );
		
		return SendPacket( PacketInfo.CG_USER_INFO, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}

	// CG_USER_CHARGE 
	public bool send_CG_USER_CHARGE( int shopID, long receipt )
	{
		// Also reached from the billing receipt handlers, which pass the Int64 returned by the
		// billing server as the receipt.
		GlobalObj.progressPanel.Show();
		
		m_packetWriter.Reset();
		
		m_packetWriter.SetInt32( shopID );
		m_packetWriter.SetInt64( receipt );		// 영수증 확인 추가 코드		
		
		return SendPacket( PacketInfo.CG_USER_CHARGE, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}

	// CG_USER_MATCH 
	public bool send_CG_USER_MATCH( long[] kakaoID )
	{
		m_packetWriter.Reset();

		// Writes the count first and then each ID as an Int64, so the server reads exactly nSize
		// entries. A null array throws before anything is sent, and an empty array sends a count
		// of 0.
		int nSize = kakaoID.Length;
		
		m_packetWriter.SetInt32( nSize );									// 친구목록 수
		for( int i = 0; i < nSize; i++ )
		{
			m_packetWriter.SetInt64( kakaoID[i] );    						// 카카오 ID
		}
		
		return SendPacket( PacketInfo.CG_USER_MATCH, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}

	// CG_USER_UPDATE 
	public bool send_CG_USER_UPDATE( CommonDef.EUserIDType eType, long[] userID )
	{
		// Writes the ID type, the count, then the IDs. The reply, recv_CG_USER_UPDATE, carries the
		// same per-friend fields as CG_USER_MATCH minus the leading Int64.
		m_packetWriter.Reset();

		m_packetWriter.SetInt32( (int)eType );
		int nSize = userID.Length;
		
		m_packetWriter.SetInt32( nSize );									// 목록 수량
		for( int i = 0; i < nSize; i++ )
		{
			m_packetWriter.SetInt64( userID[i] );    						
		}
		
		return SendPacket( PacketInfo.CG_USER_UPDATE, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}
	
	// CG_BUY_ROBOT 
	public bool send_CG_BUY_ROBOT( int type, int robotType )
	{
		GlobalObj.progressPanel.Show();
		
		m_packetWriter.Reset();

		m_packetWriter.SetInt32( type );  // 1 : lcell,  2 : ecan
		m_packetWriter.SetInt32( robotType );
		
		return SendPacket( PacketInfo.CG_BUY_ROBOT, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}
	
	// CG_SEL_ROBOT 
	public bool send_CG_SEL_ROBOT( CommonDef.CATEGORY_TYPE eType, int type )
	{
		// The robot type is cast to a byte, so values above 255 wrap.
		m_packetWriter.Reset();
	
		m_packetWriter.SetInt32( (int)eType );    	// 1 : 내로봇,  2 : 파트너 로봇
		m_packetWriter.SetByte( (byte)type );		// 로봇 종류
		
		return SendPacket( PacketInfo.CG_SEL_ROBOT, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}
		
	// CG_CARD_LIST
	public bool send_CG_CARD_LIST()
	{
		// Card list requests carry no payload. The first field of the reply after the result tells
		// recv_CG_CARD_LIST whether it holds the player's own list or a friend's.
		return SendPacket( PacketInfo.CG_CARD_LIST, null, 0 );
	}
	
	
	// CG_ADD_CARD
	public bool send_CG_ADD_CARD()
	{
		return SendPacket( PacketInfo.CG_ADD_CARD, null, 0 );
	}
	
	// CG_DEL_CARD
	public bool send_CG_DEL_CARD()
	{
		return SendPacket( PacketInfo.CG_DEL_CARD, null, 0 );
	}
	
	
	// CG_SEL_CARD 
	public bool send_CG_SEL_CARD( CommonDef.CATEGORY_TYPE eType, long id )
	{
		m_packetWriter.Reset();
		
		m_packetWriter.SetInt32( (int)eType );
		m_packetWriter.SetInt64( id );
		
		return SendPacket( PacketInfo.CG_SEL_CARD, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}

	// CG_BUY_CARD
	public bool send_CG_BUY_CARD( int shopIndex )
	{
		GlobalObj.progressPanel.Show();
		
		m_packetWriter.Reset();

		m_packetWriter.SetInt32( shopIndex );
		
		return SendPacket( PacketInfo.CG_BUY_CARD, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}

	// CG_SELL_CARD
	public bool send_CG_SELL_CARD( long id )
	{
		// Here the spinner appears only after SendPacket succeeds, so a refused send leaves no
		// spinner waiting for a reply. The upgrade, combine and quest senders below follow the
		// same rule.
		m_packetWriter.Reset();

		m_packetWriter.SetInt64( id );
		
		if( SendPacket( PacketInfo.CG_SELL_CARD, m_packetWriter.GetData(), m_packetWriter.GetSize() ) )
		{
			GlobalObj.progressPanel.Show();
			
			return true;
		}
		return false;
	}

	// CG_UPGRADE_CARD     	
	public bool send_CG_UPGRADE_CARD( MemoryCardInfo sourceCardInfo, MemoryCardInfo TargetCardInfo )
	{
		// Writes the source card ID, then the target ID. The caller's MemoryCardInfo objects are
		// only read.
		m_packetWriter.Reset();
		m_packetWriter.SetInt64( sourceCardInfo.lID );
		m_packetWriter.SetInt64( TargetCardInfo.lID );

		if( SendPacket( PacketInfo.CG_UPGRADE_CARD, m_packetWriter.GetData(), m_packetWriter.GetSize() ) )
		{
			GlobalObj.progressPanel.Show();
			
			return true;
		}
		return false;
	}

	// CG_COMBINE_CARD
	public bool send_CG_COMBINE_CARD( MemoryCardInfo cardInfoA, MemoryCardInfo cardInfoB )
	{
		m_packetWriter.Reset();

		m_packetWriter.SetInt64( cardInfoA.lID );
		m_packetWriter.SetInt64( cardInfoB.lID );

		if( SendPacket( PacketInfo.CG_COMBINE_CARD, m_packetWriter.GetData(), m_packetWriter.GetSize() ) )
		{
			GlobalObj.progressPanel.Show();
			
			return true;
		}
		return false;
	}
	
	// CG_CHARGE_COIN
	public bool send_CG_CHARGE_COIN()
	{
		return SendPacket( PacketInfo.CG_CHARGE_COIN, null, 0 );
	}

	// CG_ACHIEVE_QUEST     	
	public bool send_CG_ACHIEVE_QUEST( int questID )
	{
		m_packetWriter.Reset();

		m_packetWriter.SetInt32( questID );

		if( SendPacket( PacketInfo.CG_ACHIEVE_QUEST, m_packetWriter.GetData(), m_packetWriter.GetSize() ) )
		{
			GlobalObj.progressPanel.Show();
			
			return true;
		}
		return false;
	}

	// CG_DAILY_QUEST     	
	public bool send_CG_DAILY_QUEST( int questID )
	{
		// Daily and weekly quest claims share one layout, a single Int32 quest ID, and the same
		// spinner-on-success rule.
		m_packetWriter.Reset();

		m_packetWriter.SetInt32( questID );

		if( SendPacket( PacketInfo.CG_DAILY_QUEST, m_packetWriter.GetData(), m_packetWriter.GetSize() ) )
		{
			GlobalObj.progressPanel.Show();
			
			return true;
		}
		return false;
	}
		
	// CG_WEEK_QUEST     	
	public bool send_CG_WEEK_QUEST( int questID )
	{
		m_packetWriter.Reset();

		m_packetWriter.SetInt32( questID );

		if( SendPacket( PacketInfo.CG_WEEK_QUEST, m_packetWriter.GetData(), m_packetWriter.GetSize() ) )
		{
			GlobalObj.progressPanel.Show();
			
			return true;
		}
		return false;
	}
		
	// CG_EVENT_LIST
	public bool send_CG_EVENT_LIST()
	{
		return SendPacket( PacketInfo.CG_EVENT_LIST, null, 0 );
	}
	
	// CG_CLEAR_EVENT     	
	public bool send_CG_CLEAR_EVENT( int questID )
	{
		// This sender shows no spinner, whether the send succeeds or fails.
		m_packetWriter.Reset();

		m_packetWriter.SetInt32( questID );

		if( SendPacket( PacketInfo.CG_CLEAR_EVENT, m_packetWriter.GetData(), m_packetWriter.GetSize() ) )
		{
			return true;
		}
		return false;
	}
	
	// CG_FRIEND_LIST
	public bool send_CG_FRIEND_LIST()
	{
		return SendPacket( PacketInfo.CG_FRIEND_LIST, null, 0 );
	}

	// CG_ADD_FRIEND
	public bool send_CG_ADD_FRIEND( CommonDef.EUserIDType type, long userID )
	{
		m_packetWriter.Reset();
		
		m_packetWriter.SetInt64( userID );
		
		return SendPacket( PacketInfo.CG_ADD_FRIEND, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}

	// CG_DEL_FRIEND
	public bool send_CG_DEL_FRIEND( CommonDef.EUserIDType type, long userID )
	{
		m_packetWriter.Reset();
		
		m_packetWriter.SetInt64( userID );
		
		return SendPacket( PacketInfo.CG_DEL_FRIEND, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}

	// CG_MEMO_LIST
	public bool send_CG_MEMO_LIST( int type )
	{
		// The memo list type is cast to a single byte.
		m_packetWriter.Reset();
		
		m_packetWriter.SetByte( (byte)type );
		
		return SendPacket( PacketInfo.CG_MEMO_LIST, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}

	// CG_SEND_MEMO
	public bool send_CG_SEND_MEMO( CommonDef.MEMO_TYPE eType, CommonDef.EUserIDType eIDType, long recvUserID, string title, string memo )
	{
		GlobalObj.progressPanel.Show();
		
		m_packetWriter.Reset();
		
		// Field order is ID type, receiver ID, memo type byte, then the title and the body as
		// UTF-8 strings.
		m_packetWriter.SetInt32( (int)eIDType );
		m_packetWriter.SetInt64( recvUserID );
		m_packetWriter.SetByte( (byte)eType );
		m_packetWriter.SetStringToUTF8( title );    	
		m_packetWriter.SetStringToUTF8( memo );    
		
		return SendPacket( PacketInfo.CG_SEND_MEMO, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}
	
	// CG_RECV_MEMO
	public bool send_CG_RECV_MEMO( long id )
	{
		GlobalObj.progressPanel.Show();

		m_packetWriter.Reset();
		
		m_packetWriter.SetInt64( id );

		return SendPacket( PacketInfo.CG_RECV_MEMO, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}
	
	// CG_DEL_MEMO
	public bool send_CG_DEL_MEMO( long id )
	{
		m_packetWriter.Reset();
		
		m_packetWriter.SetInt64( id );

		return SendPacket( PacketInfo.CG_DEL_MEMO, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}
	
	// CG_NOTIFICATION 
	public bool send_CG_NOTIFICATION( long id )
	{	
		return true;
	}
	
	// CG_SEND_ITEM
	public bool send_CG_SEND_ITEM()
	{
		return SendPacket( PacketInfo.CG_SEND_ITEM, null, 0 );
	}
	
	// CG_LIVE_CHECK
	public bool send_CG_LIVE_CHECK()
	{
		// A keep-alive with only a header, sent by Run. Its reply handler does nothing.
		return SendPacket( PacketInfo.CG_LIVE_CHECK, null, 0 );
	}
	
	// CG_RECOMMEND_LIST
	public bool send_CG_RECOMMEND_LIST()
	{
		return SendPacket( PacketInfo.CG_RECOMMEND_LIST, null, 0 );
	}

	// CG_GAME_START
	public bool send_CG_GAME_START( int missionID, CommonDef.EUserIDType eType, long friendID, List< int > listInstantItem )
	{
		GlobalObj.progressPanel.Show();
		
		// The order differs from the parameter list: the ID type and friend ID come before the
		// mission ID, then the item count and each instant item ID.
		m_packetWriter.Reset();

		m_packetWriter.SetInt32( (int)eType );
		m_packetWriter.SetInt64( friendID );
		m_packetWriter.SetInt32( missionID );

		int size = listInstantItem.Count;
		m_packetWriter.SetInt32( size );
		for( int i = 0; i < size; i++ )
		{
			m_packetWriter.SetInt32( listInstantItem[i] );
		}
		
		return SendPacket( PacketInfo.CG_GAME_START, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}
	
	// CG_GAME_RESULT
	public bool send_CG_GAME_RESULT( GameEndInfo info )
	{
		// Fields are written in a fixed order that must match the server. Changing the type of any
		// field shifts everything after it.
		m_packetWriter.Reset();
		
		m_packetWriter.SetInt32( info.nPlayCnt );  
		m_packetWriter.SetInt32( info.nStageType );
		m_packetWriter.SetBool( info.bMissionResult );
		m_packetWriter.SetInt32( info.nScore );         
        m_packetWriter.SetInt32( info.nRCoin );        
        m_packetWriter.SetInt32( info.nSecond );        
        m_packetWriter.SetInt32( info.nEnemyKillCnt );  
        m_packetWriter.SetInt32( info.nBossKillCnt );   
        m_packetWriter.SetInt32( info.nAttrActionCnt ); 
        m_packetWriter.SetInt32( info.nSkillCnt );
		
		// Exactly five sub-mission flags are sent, taken from bit indexes 0 to 4 of
		// m_subMissionFlag.
		for( int i = 0; i < 5; i++ )
		{
            m_packetWriter.SetBool( info.m_subMissionFlag.Get( i ) ); 	
		}	
		
		return SendPacket( PacketInfo.CG_GAME_RESULT, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}
	
	// CG_REQ_ATTEND	
	public bool send_CG_REQ_ATTEND()
	{
		return SendPacket( PacketInfo.CG_REQ_ATTEND, null, 0 );		
	}

	// CG_REG_REGID		
	public bool send_CG_REG_REGID( CommonDef.EPlatformType eOSType, string regID )
	{
		m_packetWriter.Reset();

		// The registration ID is encoded with Encoding.Default, the platform's default encoding,
		// unlike the UTF-8 helper used for names. The Bool written before it is always false here.
		m_packetWriter.SetInt32( (int)eOSType );
		m_packetWriter.SetBool( false );	
		m_packetWriter.SetBytes( Encoding.Default.GetBytes( regID ) );		
		
		return SendPacket( PacketInfo.CG_REG_REGID, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}
	
	// CG_USER_RECEIVE
	public bool send_CG_USER_RECEIVE( bool bState )
	{
		m_packetWriter.Reset();
		
		m_packetWriter.SetBool( bState );
		
		return SendPacket( PacketInfo.CG_USER_RECEIVE, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}

	// CG_USER_INVITE		
	public bool send_CG_USER_INVITE()
	{		
		return SendPacket( PacketInfo.CG_USER_INVITE, null, 0 );					
	}
	
	// CG_MEMBER_SECESSION		
	public bool send_CG_MEMBER_SECESSION()
	{		
		// On success, recv_CG_MEMBER_SECESSION fires EVENT_QUIT_GAME.
		return SendPacket( PacketInfo.CG_MEMBER_SECESSION, null, 0 );					
	}

	// CG_EXP_CARD     	
	public bool send_CG_EXP_CARD( long targetCardID, long[] sourceCardID, int exp )
	{
		m_packetWriter.Reset();

		// Writes the target card ID first, then each source ID, with no count written before the
		// sources.
		m_packetWriter.SetInt64( targetCardID );
		
		int size = sourceCardID.Length;
		for( int i = 0; i < size; i++ )
		{
			m_packetWriter.SetInt64( sourceCardID[i] );
		}
		
		return SendPacket( PacketInfo.CG_EXP_CARD, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}	
	
	// CG_RANKING_LIST     	
	public bool send_CG_RANKING_LIST( int nStageType )
	{
		m_packetWriter.Reset();
		
		m_packetWriter.SetInt32( nStageType );
		
		return SendPacket( PacketInfo.CG_RANKING_LIST, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}
	
	// CG_OPEN_MISSION     	
	public bool send_CG_OPEN_MISSION( int missionID, int second )
	{
		GlobalObj.progressPanel.Show();
		
		m_packetWriter.Reset();

		m_packetWriter.SetInt32( missionID );
		m_packetWriter.SetInt32( second );
		
		return SendPacket( PacketInfo.CG_OPEN_MISSION, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}

	// CB_RECEIPT_GOOGLE     	
	public bool send_CB_RECEIPT_GOOGLE( string purchaseInfo, string signature )
	{	
		GlobalObj.progressPanel.Show();
		
		m_packetWriter.Reset();

		// Sent on the billing bridge: the user ID, the second stored ID from myInfo, then the
		// purchase data and the signature as Encoding.Default bytes.
		m_packetWriter.SetInt64( GlobalObj.myInfo.lUserID );
		m_packetWriter.SetInt64( GlobalObj.myInfo.lKakaoID );
		m_packetWriter.SetBytes( Encoding.Default.GetBytes( purchaseInfo ) );
		m_packetWriter.SetBytes( Encoding.Default.GetBytes( signature ) );		

		return SendPacket( PacketInfo.CB_RECEIPT_GOOGLE, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}

	// CB_RECEIPT_APPLE     	
	public bool send_CB_RECEIPT_APPLE()
	{
		m_packetWriter.Reset();

		// Nothing is written after Reset, so this request carries no payload fields.
		return SendPacket( PacketInfo.CB_RECEIPT_APPLE, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}

	// CB_RECEIPT_NAVER     	
	public bool send_CB_RECEIPT_NAVER( string purchaseInfo, string signature )
	{	
		GlobalObj.progressPanel.Show();
		
		// Same as the first receipt request without the second ID.
		m_packetWriter.Reset();

		m_packetWriter.SetInt64( GlobalObj.myInfo.lUserID );
		m_packetWriter.SetBytes( Encoding.Default.GetBytes( purchaseInfo ) );
		m_packetWriter.SetBytes( Encoding.Default.GetBytes( signature ) );		

		return SendPacket( PacketInfo.CB_RECEIPT_NAVER, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}
	
	// CG_DEBUG_CMD
	public bool send_CG_DEBUG_CMD( string cmd )
	{
		m_packetWriter.Reset();
		
		// The command text is written as UTF-8 through the writer's string helper.
		m_packetWriter.SetStringToUTF8( cmd );
		
		return SendPacket( PacketInfo.CG_DEBUG_CMD, m_packetWriter.GetData(), m_packetWriter.GetSize() );
	}
	#endregion
	
#region Recv Packet Method
	// CG_GATE_INFO
	public void recv_CG_GATE_INFO( int type, byte[] data )
	{
		// On success the payload holds, in order, the result, the overlap version, four server
		// version numbers, the billing address and port, and the server time in seconds.
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		int producer_version_overlap = 0;

		// 성공일 경우 Version이 낮은 경우 Client는 Version이 높다. 새로운 어셋번들 다운로드와 Connect Account Server로 이동한다.
		if( result == 0 ) // 0 이면 success 
		{
			// 어셋번들 다운로드를 위한 버전 및 서버 정보
			GlobalObj.loginMng.SetNextState( CommonDef.ELoginState.eLS_PatchAssetBundle );

			// Read to keep the reader aligned with the fields that follow.
			producer_version_overlap = m_packetReader.GetInt32();	// overlap version

			MobileDef.svrVersion.nApp = m_packetReader.GetInt32();	// 서버 OS 버전
			MobileDef.svrVersion.nPlatform = m_packetReader.GetInt32();	// 서버 Platform 버전
			MobileDef.svrVersion.nBuild = m_packetReader.GetInt32();	// 서버 기획 버전
			MobileDef.svrVersion.nAssetBundle = m_packetReader.GetInt32();	// 서버 어셋번들 버전
			
			// The billing server address and port are stored in MobileDef.
			MobileDef.sBillingServerIP = m_packetReader.GetStringToUTF8();	// billing server ip addr
			MobileDef.nBillingServerPort = m_packetReader.GetInt32();	// billing server port
			
			int second = m_packetReader.GetInt32();
			// Stores how far the server clock is from the local clock, positive when the server is
			// ahead. For example, a server time that converts to 12:05 while the local clock reads
			// 12:00 stores +5 minutes.
			GlobalObj.tServerTimeSpan = GlobalObj.UnixTimeStampToDateTime( second ) - DateTime.UtcNow.ToLocalTime();
		}
		else // 0 for success others are reasons
		{
			// Any non-zero result goes to the shared error handler together with the packet type.
			// Most handlers below follow this same pattern.
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
	}
	
	// CG_LOGIN
	public void recv_CG_LOGIN( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 ) // 0 if success
		{
			// 닉네임 설정이 안되있으면 닉네임 설정 상태로 이동
			bool bName = m_packetReader.GetBool();
			// Any non-zero result leaves the login state unchanged and is reported through
			// errorProcess instead.
			if( bName == true )
			{
				GlobalObj.loginMng.SetNextState( CommonDef.ELoginState.eLS_CreateUserName );
			}
			else
			{
				GlobalObj.loginMng.SetNextState( CommonDef.ELoginState.eLS_GetUserInfo );
			}			
		}
		else // 0 for success others are plant from server
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
	}	
	
	// CG_USER_RECONNECT
	public void recv_CG_USER_RECONNECT( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		// Success needs no action, because login state was already set before the reconnect. Only
		// failures are reported.
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{
		}
		else // 0 for success others are plant from server
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
	}	
	
	// CG_USER_NAME
	public void recv_CG_USER_NAME( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{
			// Success moves login on to eLS_GetUserInfo.
			string name = m_packetReader.GetStringToUTF8();
			GlobalObj.loginMng.SetNextState( CommonDef.ELoginState.eLS_GetUserInfo );
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
	}
	
	// CG_LOGOUT
	public void recv_CG_LOGOUT( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();

		if( result != 0 )
		{
		}
	}
	
	// CG_USER_DATA
	public void recv_CG_USER_DATA( int type, byte[] data )
	{
		// Decodes the whole profile in a fixed order. Each read must match the server's layout,
		// because a missing or extra field shifts every later value.
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{
			GlobalObj.myInfo.lUserID						= m_packetReader.GetInt64();						
			GlobalObj.myInfo.sName        					= m_packetReader.GetStringToUTF8();        
	        GlobalObj.myInfo.nLCell      					= m_packetReader.GetInt32();      
	        GlobalObj.myInfo.nRCoin      					= m_packetReader.GetInt32();      
	        GlobalObj.myInfo.nECan      						= m_packetReader.GetInt32();     
	        GlobalObj.myInfo.nHeart      					= m_packetReader.GetInt32();                                                                           
	        GlobalObj.myInfo.nStar           				= m_packetReader.GetInt32();         
	        GlobalObj.myInfo.nRobotFlag    					= m_packetReader.GetInt32();    
	        GlobalObj.myInfo.nMyRobotType   				= m_packetReader.GetByte();   
	        GlobalObj.myInfo.nPartnerRobotType   			= m_packetReader.GetByte();   
	        GlobalObj.myInfo.lMyMemoryCardID    			= m_packetReader.GetInt64();    
	        GlobalObj.myInfo.lPartnerMemoryCardID    		= m_packetReader.GetInt64();   
	        GlobalObj.myInfo.nMemoryCardInvenCnt    		= m_packetReader.GetInt32();   
	        GlobalObj.myInfo.dtCoinLastRefreshTime    		= m_packetReader.GetDateTime();   
	        GlobalObj.myInfo.bInviteMsg    					= m_packetReader.GetBool();   
	        GlobalObj.myInfo.nPlayCnt    					= m_packetReader.GetInt32();   
	        GlobalObj.myInfo.nCurMission    				= m_packetReader.GetInt32();   
	        GlobalObj.myInfo.nClearMission    				= m_packetReader.GetInt32();   
			// A zero current mission is replaced only after all three mission fields are read, so
			// the reads stay aligned.
			if( GlobalObj.myInfo.nCurMission == 0 )
			{
				// 아직 게임을 플레이하지 않은 사용자는 1스테이지 클리어한 상태이다.
				GlobalObj.myInfo.nCurMission = 101;	
			}			
	        GlobalObj.myInfo.nAttendance    				= m_packetReader.GetInt32();   
	        GlobalObj.myInfo.dtAttendanceTime				= m_packetReader.GetDateTime();   
	        GlobalObj.myInfo.nFriendInvitationCnt    		= m_packetReader.GetInt32();   
	        // Five ticket counts are stored by index 0 to 4. recv_CG_BUY_CARD later decrements
	        // these same slots using ticketType - 1.
	        for( int i = 0; i < 5; i++ )	// memory card ticket
	        {
	        	GlobalObj.myInfo.SetMemoryCardTicket( i, m_packetReader.GetInt32() );
	        }
			// Reads 50 bytes straight into the card flag array. The per-grade counts below are
			// derived from it.
			m_packetReader.GetBytes( GlobalObj.myInfo.m_cardFlag.m_flag, 50 );
			
			// 카드 획득 갯수와 등급별 획득 갯수 셋팅
			ScriptMemoryCardInfo scriptInfo = null;
			// Grade counts are cleared before recounting, so repeated user-data packets do not add
			// up.
			for( int i = 0; i < GlobalObj.myInfo.m_record.nCardGradeCnt.Length; i++ )
			{
				GlobalObj.myInfo.m_record.nCardGradeCnt[i] = 0;
			}
			for( int i = 0; i < GlobalObj.scriptMng.m_listScriptMemoryCardInfo.Count; i++ )
			{
				scriptInfo = GlobalObj.scriptMng.m_listScriptMemoryCardInfo[i];
				if( GlobalObj.myInfo.m_cardFlag.Get( scriptInfo.m_nID ) == true )
				{
					// Grades are 1-based: a grade 1 card counts into index 0 and a grade 3 card
					// into index 2.
					GlobalObj.myInfo.m_record.nCardGradeCnt[ scriptInfo.m_nGrade-1 ]++;
				}
			}
			// The total comes from the flag set's own Sum, not from the per-grade loop.
			GlobalObj.myInfo.m_record.nCardAcq = GlobalObj.myInfo.m_cardFlag.Sum();
			
	        m_packetReader.GetBytes( GlobalObj.myInfo.m_maxLevelCardFlag.m_flag, 50 );
	        m_packetReader.GetBytes( GlobalObj.myInfo.m_questFlag.m_flag, 50 );
	        
	        GlobalObj.myInfo.m_record.nPlayTime        		= m_packetReader.GetInt32();        
	        GlobalObj.myInfo.m_record.nLCellAcq        		= m_packetReader.GetInt32();        
	        GlobalObj.myInfo.m_record.nLCellUse        		= m_packetReader.GetInt32();        
	        GlobalObj.myInfo.m_record.nRCoinAcq        		= m_packetReader.GetInt64();        
	        GlobalObj.myInfo.m_record.nRCoinUse        		= m_packetReader.GetInt64();        
	        // Nine robot play counters are read in a fixed order.
	        for( int i = 0; i < 9; i++ )
	        {
				GlobalObj.myInfo.m_record.nRobotPlayCnt[i]  = m_packetReader.GetInt32();  
	        }
	        
			GlobalObj.myInfo.m_record.lCardExp         		= m_packetReader.GetInt64();         
			GlobalObj.myInfo.m_record.nCardCombine     		= m_packetReader.GetInt32();     
			GlobalObj.myInfo.m_record.nCardUpgrade     		= m_packetReader.GetInt32();     
			GlobalObj.myInfo.m_record.nCardUpgradeSucc 		= m_packetReader.GetInt32(); 
			GlobalObj.myInfo.m_record.nEnemyKill       		= m_packetReader.GetInt32();       
			GlobalObj.myInfo.m_record.nBossKill        		= m_packetReader.GetInt32();        
			GlobalObj.myInfo.m_record.nAttrUse         		= m_packetReader.GetInt32();         
			GlobalObj.myInfo.m_record.nSkillUse        		= m_packetReader.GetInt32();        
			GlobalObj.myInfo.m_record.nRecvHelp        		= m_packetReader.GetInt32();        
	        GlobalObj.myInfo.m_record.nSendHeart        	= m_packetReader.GetInt32();        

			TodayQuestInfo questInfo = null;
			// Both quest lists are cleared and refilled with exactly 11 entries each, reading a
			// value and then a completion time for each.
			GlobalObj.todayQuestInfo.Clear();
	        for( int i = 0; i < 11; i++ )
	        {
	        	questInfo = new TodayQuestInfo();
	        	questInfo.m_nValue = m_packetReader.GetInt32();
	        	questInfo.m_dtCompletedTime = m_packetReader.GetDateTime();
				GlobalObj.todayQuestInfo.Add( questInfo );
	        }

			// The weekly list uses the same TodayQuestInfo type and the same 11-entry layout as
			// the daily list.
			GlobalObj.weekQuestInfo.Clear();
	        for( int i = 0; i < 11; i++ )
	        {
	        	questInfo = new TodayQuestInfo();
	        	questInfo.m_nValue = m_packetReader.GetInt32();
	        	questInfo.m_dtCompletedTime = m_packetReader.GetDateTime();
				GlobalObj.weekQuestInfo.Add( questInfo );
	        }
        
	        // Eight bytes of event flags end the payload.
	        m_packetReader.GetBytes( GlobalObj.myInfo.m_eventFlag.m_flag, 8 );
	        
			// 자신의 정보를 얻었으면 FBAPI를 통해 GCM(push) 등록을 요청한다.
			if( GlobalObj.bFirstLogin == true )
			{
				// Only the first login moves on to push registration and broadcasts the info
				// update. Later user-data replies update myInfo without firing
				// EVENT_NOTIFY_UPDATE_MYINFO.
				GlobalObj.loginMng.SetNextState( CommonDef.ELoginState.eLS_RegisterPushID );
				SwEventManager.instance.FireEvent( false, "EVENT_NOTIFY_UPDATE_MYINFO" );
			}
		}
		else // 0 for success others are plant from server
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
	}
	
	// CG_MISSION_LIST
	public void recv_CG_MISSION_LIST( int type, byte[] data )
	{
		// Adds one MissionResultInfo per entry without clearing missionResultList first, then
		// sends its notify once after the loop.
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{
			MissionResultInfo info = null;
			int size = m_packetReader.GetInt32();
			for( int i = 0; i < size; i++ )
			{
				info = new MissionResultInfo();
				info.m_nID = m_packetReader.GetInt32();	// MissionID
				info.m_nScore = m_packetReader.GetInt32(); // 최고 점수
				info.m_nAchievementRate = m_packetReader.GetInt32(); // 최고 달성률
				info.m_bySubMissionFlag = m_packetReader.GetByte();	// 서브 미션 클리어 플래그( A, B, C, D, E )

				GlobalObj.missionResultList.Add( info );
			}
			
			GlobalObj.missionResultList.SetNotify();
		}
		else // 0 for success others are plant from server
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}	
	}
	
	// CG_USER_INFO
	public void recv_CG_USER_INFO( int type, byte[] data )
	{
		// The spinner is hidden before reading, so it goes away on failure too. On success the
		// friend fields are overwritten and the friend info panel opens.
		GlobalObj.progressPanel.Hide();
		
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{
			GlobalObj.friendInfo.lUserID    				= m_packetReader.GetInt64();    			
			GlobalObj.friendInfo.sName    					= m_packetReader.GetStringToUTF8();    
			GlobalObj.friendInfo.nClearMission    			= m_packetReader.GetInt32();   
			GlobalObj.friendInfo.nStar    					= m_packetReader.GetInt32();   
			GlobalObj.friendInfo.nMyRobotType    			= m_packetReader.GetByte();
			GlobalObj.friendInfo.nPartnerRobotType    		= m_packetReader.GetByte();
			GlobalObj.friendInfo.lMyMemoryCardID    		= m_packetReader.GetInt64();    
			GlobalObj.friendInfo.lPartnerMemoryCardID    	= m_packetReader.GetInt64();  
			
			GlobalObj.panelMng.Show( CommonDef.EPanelID.ePID_FriendInfo );
		}
		else // 0 for success others are plant from server
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}	
	}
	
	// CG_USER_CHARGE
	public void recv_CG_USER_CHARGE( int type, byte[] data )
	{
		// The server sends balances as absolute values. ShowDialogShopItem then adjusts them
		// according to the shop item.
		GlobalObj.progressPanel.Hide();
		
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			int nShopID = m_packetReader.GetInt32();
			
			GlobalObj.myInfo.nLCell = m_packetReader.GetInt32();   // 보유 LCELL
        	GlobalObj.myInfo.nRCoin = m_packetReader.GetInt32();   // 보유 RCOIN
        	GlobalObj.myInfo.nECan = m_packetReader.GetInt32();    // 보유 ECAN
        	GlobalObj.myInfo.nHeart = m_packetReader.GetInt32();   // 보유 HEART
			
			// The dialog runs after the server balances are stored, so its adjustment applies on
			// top of them.
			ShowDialogShopItem( nShopID );
			
			// 빌링서버를 통해 인증 받았다면 저장된 구매 정보를 제거한다.(재구매 불가)
			ScriptShopItemInfo info = GlobalObj.scriptMng.FindShopItem( nShopID );
			// Only LCell purchases clear the stored purchase keys, and other buy types leave them
			// in place. A shop ID missing from the script table skips this step.
			if( info != null && info.m_nBuyType == (int)CommonDef.EBuyType.eBT_LCell )
			{
				ResourceManager.instance.DelKey( "BILL_PURCHASEINFO_KEY" ); 
				ResourceManager.instance.DelKey( "BILL_SIGNATURE_KEY" ); 
			}		
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
	}
	/// <summary>
	/// Looks the shop item up again and returns with no dialog when it is unknown. For ECan, RCoin
	/// and LCell it subtracts m_nBuyParam1 from the matching balance and shows a reward dialog with
	/// that amount. Other buy types do nothing.
	/// </summary>
	void ShowDialogShopItem( int nShopID )
	{

		ScriptShopItemInfo		info			= GlobalObj.scriptMng.FindShopItem( nShopID );
		
		if( info == null )
			return;
		
        string message = string.Empty;
				
		switch( (CommonDef.EBuyType)(info.m_nBuyType) )
		{
		case CommonDef.EBuyType.eBT_ECan:
			GlobalObj.myInfo.nECan -= info.m_nBuyParam1;  // 보유 ECAN 증감
			message = GlobalObj.GetLocalizeString( "#UI_INFODLG_MSG_USERCCHARGE_ECAN" );
			GlobalObj.infoDlgMng.ShowRewardDialog(message, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_ECan, info.m_nBuyParam1, null); // 보상획득
			break;
		case CommonDef.EBuyType.eBT_RCoin:
			GlobalObj.myInfo.nRCoin -= info.m_nBuyParam1;  // 보유 RCOIN 증감
			message = GlobalObj.GetLocalizeString( "#UI_INFODLG_MSG_USERCCHARGE_RCOIN" );
			GlobalObj.infoDlgMng.ShowRewardDialog(message, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_RCoin, info.m_nBuyParam1, null); // 보상획득
			break;
		case CommonDef.EBuyType.eBT_LCell:
			GlobalObj.myInfo.nLCell -= info.m_nBuyParam1;  // 보유 LCELL 증감
			message = GlobalObj.GetLocalizeString( "#UI_INFODLG_MSG_USERCCHARGE_LCELL" );
			GlobalObj.infoDlgMng.ShowRewardDialog(message, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_LCell, info.m_nBuyParam1, null); // 보상획득
			break;
		}
        
		
	}
	
	// CG_USER_MATCH
	public void recv_CG_USER_MATCH( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{
			// nSize comes from the server and sets the array size directly. A negative value makes
			// the allocation throw.
			int nSize = m_packetReader.GetInt32();
			
			FriendGameInfo[] info = new FriendGameInfo[nSize];
			for( int i = 0; i < nSize; i++ )
			{
				info[i] = new FriendGameInfo();
				info[i].m_lKakaoID  			= m_packetReader.GetInt64(); // 카카오 ID
				info[i].m_lUserID  			= m_packetReader.GetInt64(); // 게임 UserID
				info[i].m_sName  			= m_packetReader.GetStringToUTF8(); // 닉네임
				info[i].m_nStar  			= m_packetReader.GetInt32(); // 초대장 개수
				info[i].m_nRobotType  		= m_packetReader.GetByte(); // 사용 로봇 
				info[i].m_bInviteMsg  		= m_packetReader.GetBool(); // 초대를 받으시겠습니까?
				info[i].m_nClearMission  	= m_packetReader.GetInt32(); // 진행중인 최고 스테이지
				info[i].m_nMemoryCardType 	= m_packetReader.GetInt32(); // 메모리 카드 타입
				info[i].m_nMemoryCardLevel 	= m_packetReader.GetInt32(); // 메모리 카드 레벨
				info[i].m_dtUseTime 			= m_packetReader.GetDateTime();
				info[i].m_dtHeartTime		= m_packetReader.GetDateTime();
				
				// DelInfo before Add replaces any existing entry for the same user ID, so a friend
				// reported twice is listed only once.
				GlobalObj.friendGameInfoList.DelInfo( info[i].m_lUserID );
				GlobalObj.friendGameInfoList.m_list.Add( info[i] );

			}
			
			// Listeners receive only the entries from this packet, not the whole friend list.
			SwEventManager.instance.FireEvent( false, "EVENT_UPDATE_FRIENDGAMEINFO", info );
		}
		else // 0 for success others are plant from server
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}	
	}

	// CG_USER_UPDATE
	public void recv_CG_USER_UPDATE( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{
			// Same per-entry layout as recv_CG_USER_MATCH minus the leading Int64, so both loops
			// must change together whenever the server layout changes.
			int nSize = m_packetReader.GetInt32();
			
			FriendGameInfo[] info = new FriendGameInfo[nSize];
			for( int i = 0; i < nSize; i++ )
			{
				info[i] = new FriendGameInfo();
				info[i].m_lUserID  			= m_packetReader.GetInt64(); // 게임 UserID
				info[i].m_sName  			= m_packetReader.GetStringToUTF8(); // 닉네임
				info[i].m_nStar  			= m_packetReader.GetInt32(); // 초대장 개수
				info[i].m_nRobotType  		= m_packetReader.GetByte(); // 사용 로봇 
				info[i].m_bInviteMsg  		= m_packetReader.GetBool(); // 초대를 받으시겠습니까?
				info[i].m_nClearMission  	= m_packetReader.GetInt32(); // 진행중인 최고 스테이지
				info[i].m_nMemoryCardType 	= m_packetReader.GetInt32(); // 메모리 카드 타입
				info[i].m_nMemoryCardLevel 	= m_packetReader.GetInt32(); // 메모리 카드 레벨
				info[i].m_dtUseTime 			= m_packetReader.GetDateTime();
				info[i].m_dtHeartTime		= m_packetReader.GetDateTime();
				
				GlobalObj.friendGameInfoList.DelInfo( info[i].m_lUserID );
				GlobalObj.friendGameInfoList.m_list.Add( info[i] );
			}
			
			SwEventManager.instance.FireEvent( false, "EVENT_UPDATE_FRIENDGAMEINFO", info );
		}
		else // 0 for success others are plant from server
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}	
	}

	// CG_BUY_ROBOT
	public void recv_CG_BUY_ROBOT( int type, byte[] data )
	{
		GlobalObj.progressPanel.Hide();
		
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			// LCell and the robot ownership flags are replaced, then listeners refresh before the
			// confirmation appears.
			GlobalObj.myInfo.nLCell 			= m_packetReader.GetInt32();
			GlobalObj.myInfo.nRobotFlag 		= m_packetReader.GetInt32();
			
			SwEventManager.instance.FireEvent( false, "EVENT_UPDATE_ROBOTFLAG" );
			GlobalObj.infoDlgMng.ShowDialog( "#UI_INFODLG_MSG_BUY_ROBOT_COMPLETED", InfoDlgPanel.EBtnStyle.eST_Time );
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
	}
	
	// CG_SEL_ROBOT
	public void recv_CG_SEL_ROBOT( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
	}
	
	// CG_CARD_LIST
	public void recv_CG_CARD_LIST( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			MemoryCardInfo info = null;
			// nType 1 rebuilds the player's own card list without firing an event. nType 2
			// rebuilds the friend list and fires its update event. Any other value reads nothing
			// more.
			int nType = m_packetReader.GetInt32();
			if( nType == 1 ) // 내 메모리 카드 리스트
			{
				GlobalObj.memoryCardList.Clear();
				int nSize = m_packetReader.GetInt32();
				for( int i = 0; i < nSize; i++ )
				{
					info = new MemoryCardInfo();
					info.lID 	= m_packetReader.GetInt64();
					info.nType 	= m_packetReader.GetInt32();
					info.nLevel = m_packetReader.GetInt32();
					info.nExp 	= m_packetReader.GetInt32();
					
					GlobalObj.memoryCardList.Add( info );
				}
			}
			else if( nType == 2 )	// 친구 메모리 카드 리스트
			{
				GlobalObj.friendMemoryCardList.Clear();
				int nSize = m_packetReader.GetInt32();
				for( int i = 0; i < nSize; i++ )
				{
					info = new MemoryCardInfo();
					info.lID 	= m_packetReader.GetInt64();
					info.nType 	= m_packetReader.GetInt32();
					info.nLevel = m_packetReader.GetInt32();
					info.nExp 	= m_packetReader.GetInt32();
					
					GlobalObj.friendMemoryCardList.Add( info );
				}
				
				SwEventManager.instance.FireEvent( false, "EVENT_UPDATE_FRIENDMEMORYCARDLIST" );
			}
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
	}
	
	// CG_ADD_CARD
	public void recv_CG_ADD_CARD( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
	}

	// CG_DEL_CARD
	public void recv_CG_DEL_CARD( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
	}
	
	// CG_SEL_CARD
	public void recv_CG_SEL_CARD( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
	}
	
	// CG_BUY_CARD
	public void recv_CG_BUY_CARD( int type, byte[] data )
	{
		GlobalObj.progressPanel.Hide();
		
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			// Reply order is shop ID, three balances, ticket type, then the drawn card.
			int buyType = m_packetReader.GetInt32();				// 구매요청한 shopID
			GlobalObj.myInfo.nLCell = m_packetReader.GetInt32();   	// 보유 LCELL
        	GlobalObj.myInfo.nRCoin = m_packetReader.GetInt32();   	// 보유 RCOIN
        	GlobalObj.myInfo.nHeart = m_packetReader.GetInt32();   	// 보유 HEART
        		
			int ticketType = m_packetReader.GetInt32();				// 뽑기권 타입
			// Ticket types 1 to 5 map to slots 0 to 4; for example, type 2 takes one ticket from
			// slot 1. Type 0, or anything above 5, leaves the tickets unchanged.
			if( 0 < ticketType && ticketType <= 5 )
			{
				GlobalObj.myInfo.SetMemoryCardTicket( ticketType -1, GlobalObj.myInfo.GetMemoryCardTicket( ticketType -1 ) - 1 );
			}	

			MemoryCardInfo cardInfo = new MemoryCardInfo();
			cardInfo.lID 		= m_packetReader.GetInt64();					// 카드_idx
			cardInfo.nType 		= m_packetReader.GetInt32();					// 타입(바코드)
			cardInfo.nLevel 	= m_packetReader.GetInt32();					// 레벨
			cardInfo.nExp 		= m_packetReader.GetInt32();					// 경험치
			
			GlobalObj.infoDlgMng.ShowRewardDialog( "#UI_INFODLG_MSG_BUYMEMORYCARD", InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_MemoryCardRandom, 0, cardInfo);
			
			// 상점에서 아이템 구매했으면 퀘스트 처리
			ScriptShopItemInfo info = GlobalObj.scriptMng.FindShopItem( buyType );
			// Quest progress uses the script price for the shop ID, not a value from the packet.
			// Only LCell and RCoin prices count, and the other price types change nothing.
			switch( ( CommonDef.EPriceType )info.m_nPriceType )
			{
			case CommonDef.EPriceType.ePT_LCell:
				GlobalObj.questMng.UpdateLCell( 0, info.m_nPrice );
				break;
			case CommonDef.EPriceType.ePT_RCoin:
				GlobalObj.questMng.UpdateRCoin( 0, info.m_nPrice );
				break;
			case CommonDef.EPriceType.ePT_Heart:
				break;
			case CommonDef.EPriceType.ePT_Cash:
				break;
			case CommonDef.EPriceType.ePT_ECan:
				break;
			}
			
			SwEventManager.instance.FireEvent( false, "EVENT_NOTIFY_UPDATE_MYINFO" );
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
	}
	
	// CG_SELL_CARD
	public void recv_CG_SELL_CARD( int type, byte[] data )
	{
		GlobalObj.progressPanel.Hide();
		
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			int havingRCoin = m_packetReader.GetInt32();
			
			// This must run before nRCoin is overwritten, because the gain is the server total
			// minus the old total. For example, with 100 held and a server total of 160, 60 is
			// reported as acquired.
			GlobalObj.questMng.UpdateRCoin( havingRCoin - GlobalObj.myInfo.nRCoin, 0 );
        	GlobalObj.myInfo.nRCoin = havingRCoin;
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}
	}
	
	// CG_UPGRADE_CARD
	public void recv_CG_UPGRADE_CARD( int type, byte[] data )
	{
		GlobalObj.progressPanel.Hide();
		
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			// Reply order is success flag, RCoin, card ID, one skipped Int32, then the new level
			// and exp.
			bool bUpgrade = m_packetReader.GetBool();
			int nRCoin = m_packetReader.GetInt32();
        	long lID = m_packetReader.GetInt64();
			MemoryCardInfo src = GlobalObj.memoryCardList.Find( lID );
			if( src == null )
			{
				// If the card is not in the local list the handler stops here, and the rest of the
				// payload stays unread.
				return;
			}
			// The copy keeps the card's values from before the upgrade, for the dialog's
			// before-and-after view.
			MemoryCardInfo srcBefore = new MemoryCardInfo();
			srcBefore.lID = src.lID;
			srcBefore.nType = src.nType;
			srcBefore.nLevel = src.nLevel;
			srcBefore.nExp = src.nExp;
			
        	m_packetReader.GetInt32();
			// result2 takes its ID and type from the local card and its level and exp from the
			// packet. The local card itself is not changed here.
			MemoryCardInfo result2 = new MemoryCardInfo();
			result2.lID = src.lID;
			result2.nType = src.nType;
			result2.nLevel = m_packetReader.GetInt32();
			result2.nExp = m_packetReader.GetInt32();
			
			ScriptMemoryCardInfo scrirptInfo = GlobalObj.scriptMng.GetMemoryCardInfo( src.nType );
			
			// On failure the unchanged card is shown on both sides with 0 RCoin.
			if( bUpgrade == true )
			{
				GlobalObj.infoDlgMng.ShowUpgradeDialog( "#UI_INFODLG_MSG_UPGRADE_SUCCESS", CommonDef.EInfoDlgType.eIDT_UpgradeSuccess, InfoDlgPanel.EBtnStyle.eST_None, CommonDef.EBuyType.eBT_MemoryCardFixed, nRCoin, result2, srcBefore );
			}				
			else
			{
				GlobalObj.infoDlgMng.ShowUpgradeDialog( "#UI_INFODLG_MSG_UPGRADE_FAILURE", CommonDef.EInfoDlgType.eIDT_UpgradeFailure, InfoDlgPanel.EBtnStyle.eST_None, CommonDef.EBuyType.eBT_MemoryCardFixed, 0, src, src );
			}						
	
	        GlobalObj.questMng.UpgradeMemoryCard( bUpgrade, src );
			// RCoin spent for quests comes from the script's upgrade cost and is reported on
			// success and failure alike.
			GlobalObj.questMng.UpdateRCoin( 0, scrirptInfo.m_nUpgradeCost );	// 업그레이드 비용만큼 RCOIN 사용 처리
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}
	}
	
	// CG_COMBINE_CARD            	
	public void recv_CG_COMBINE_CARD( int type, byte[] data )
	{	
		GlobalObj.progressPanel.Hide();
		
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();	// result
		
		if( result == 0 )
		{
			bool bCombine = m_packetReader.GetBool();
        	
        	// RCoin is replaced, and the resulting card is added to memoryCardList before the
        	// dialog shows it.
        	GlobalObj.myInfo.nRCoin = m_packetReader.GetInt32();	// 보유 RCOIN
        	
			MemoryCardInfo cardInfo = new MemoryCardInfo();
			cardInfo.lID 		= m_packetReader.GetInt64();					// 카드_idx
			cardInfo.nType 		= m_packetReader.GetInt32();					// 타입(바코드)
			cardInfo.nLevel 	= m_packetReader.GetInt32();					// 레벨
			cardInfo.nExp 		= m_packetReader.GetInt32();					// 경험치

	        GlobalObj.memoryCardList.Add( cardInfo );
	        
			ScriptMemoryCardInfo scriptInfo = GlobalObj.scriptMng.GetMemoryCardInfo( cardInfo.nType );
			// The same card is passed as both the new and the previous card for this dialog.
			GlobalObj.infoDlgMng.ShowUpgradeDialog( "#UI_INFODLG_MSG_COMBINE", CommonDef.EInfoDlgType.eIDT_SpinIconText, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_MemoryCardRandom, 0, cardInfo, cardInfo );
	        
	        // 카드 합성했으면 퀘스트 처리
	        GlobalObj.questMng.CombineMemoryCard();
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}
	}
	
	// CG_CHARGE_COIN     	
	public void recv_CG_CHARGE_COIN( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			// The refresh time is set to local now rather than to a value from the server.
			GlobalObj.myInfo.nECan = m_packetReader.GetInt32();  // 보유 ECAN 증감
			GlobalObj.myInfo.dtCoinLastRefreshTime = GlobalObj.GetLocalTime();
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}
	}
	
	// CG_ACHIEVE_QUEST     	
	public void recv_CG_ACHIEVE_QUEST( int type, byte[] data )
	{
		GlobalObj.progressPanel.Hide();
		
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			int nQuestID 	= m_packetReader.GetInt32();				// 완료 QuestInfo index
			GlobalObj.myInfo.nLCell = m_packetReader.GetInt32();   		// 보유 LCELL
        	GlobalObj.myInfo.nRCoin = m_packetReader.GetInt32();   		// 보유 RCOIN
        	GlobalObj.myInfo.nECan = m_packetReader.GetInt32();    		// 보유 ECAN
        	GlobalObj.myInfo.nHeart = m_packetReader.GetInt32();
        	
			MemoryCardInfo cardInfo = null;
			// An ID of 0 means no card follows. Card fields are read only for a non-zero ID, so
			// the payload length varies.
			long lID = m_packetReader.GetInt64();
			if( lID != 0 )
			{
				cardInfo = new MemoryCardInfo();
				cardInfo.lID 		= lID;									// 카드_idx
				cardInfo.nType 		= m_packetReader.GetInt32();			// 타입(바코드)
				cardInfo.nLevel 	= m_packetReader.GetInt32();			// 레벨
				cardInfo.nExp 		= m_packetReader.GetInt32();			// 경험치
			} 	
			
			// A quest ID missing from the script table still updates the balances but shows no
			// dialog.
			if( GlobalObj.scriptMng.m_listQuestInfo.ContainsKey( nQuestID ) )
			{
				ScriptQuestInfo info = GlobalObj.scriptMng.m_listQuestInfo[nQuestID];
				
				ShowRewardDialog( info.m_nRewardType, info.m_nRewardParam1, cardInfo );
			}
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}	
	}

	// CG_DAILY_QUEST     	
	public void recv_CG_DAILY_QUEST( int type, byte[] data )
	{
		GlobalObj.progressPanel.Hide();
		
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			int nQuestID 	= m_packetReader.GetInt32();				// 완료 QuestInfo index
			GlobalObj.myInfo.nLCell = m_packetReader.GetInt32();   		// 보유 LCELL
        	GlobalObj.myInfo.nRCoin = m_packetReader.GetInt32();   		// 보유 RCOIN
        	GlobalObj.myInfo.nECan = m_packetReader.GetInt32();    		// 보유 ECAN
        	GlobalObj.myInfo.nHeart = m_packetReader.GetInt32(); 
        	
			MemoryCardInfo cardInfo = null;
			long lID = m_packetReader.GetInt64();
			if( lID != 0 )
			{
				cardInfo = new MemoryCardInfo();
				cardInfo.lID 		= lID;									// 카드_idx
				cardInfo.nType 		= m_packetReader.GetInt32();			// 타입(바코드)
				cardInfo.nLevel 	= m_packetReader.GetInt32();			// 레벨
				cardInfo.nExp 		= m_packetReader.GetInt32();			// 경험치
			} 	
			
			if( GlobalObj.scriptMng.m_listTodayQuestInfo.ContainsKey (nQuestID ))
			{
				ScriptQuestInfo info = GlobalObj.scriptMng.m_listTodayQuestInfo[nQuestID];
				
				ShowRewardDialog( info.m_nRewardType, info.m_nRewardParam1, cardInfo );
				// 일일 리스트에서 완료한 미션을 완료처리 한다.
				TodayQuestInfo	todayQuestInfo;				
				// The completion time is read from the packet inside the loop, once for each list
				// item whose quest ID matches.
				foreach( QuestPanelQuestItem questItem in GlobalObj.todayQuestList.m_list  )
				{
					if( nQuestID == questItem.m_questInfo.m_nID )
					{
						todayQuestInfo = new TodayQuestInfo();
						todayQuestInfo.m_nValue = questItem.m_nValue;
						todayQuestInfo.m_dtCompletedTime = m_packetReader.GetDateTime();
						
						questItem.SetCompletedTime( todayQuestInfo.m_dtCompletedTime );
						questItem.MakeFlag();
					}
				}
			}
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}	
	}
	
	
	// CG_WEEK_QUEST     	
	public void recv_CG_WEEK_QUEST( int type, byte[] data )
	{
		GlobalObj.progressPanel.Hide();
		
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			int nQuestID 	= m_packetReader.GetInt32();				// 완료 QuestInfo index
			GlobalObj.myInfo.nLCell = m_packetReader.GetInt32();   		// 보유 LCELL
        	GlobalObj.myInfo.nRCoin = m_packetReader.GetInt32();   		// 보유 RCOIN
        	GlobalObj.myInfo.nECan = m_packetReader.GetInt32();    		// 보유 ECAN
        	GlobalObj.myInfo.nHeart = m_packetReader.GetInt32();
        	
			MemoryCardInfo cardInfo = null;
			long lID = m_packetReader.GetInt64();
			if( lID != 0 )
			{
				cardInfo = new MemoryCardInfo();
				cardInfo.lID 		= lID;									// 카드_idx
				cardInfo.nType 		= m_packetReader.GetInt32();			// 타입(바코드)
				cardInfo.nLevel 	= m_packetReader.GetInt32();			// 레벨
				cardInfo.nExp 		= m_packetReader.GetInt32();			// 경험치
			} 	
			
			if( GlobalObj.scriptMng.m_listWeekQuestInfo.ContainsKey( nQuestID ) )
			{
				ScriptQuestInfo info = GlobalObj.scriptMng.m_listWeekQuestInfo[nQuestID];
				
				ShowRewardDialog( info.m_nRewardType, info.m_nRewardParam1, cardInfo );
				// 주간 리스트에서 완료한 미션을 완료처리 한다.
				TodayQuestInfo	todayQuestInfo;
				// Mirrors the daily handler, using the weekly script table and weekQuestList.
				foreach( QuestPanelQuestItem questItem in GlobalObj.weekQuestList.m_list  )
				{
					if( nQuestID == questItem.m_questInfo.m_nID )
					{
						todayQuestInfo = new TodayQuestInfo();
						todayQuestInfo.m_nValue = questItem.m_nValue;
						todayQuestInfo.m_dtCompletedTime = m_packetReader.GetDateTime();
						
						questItem.SetCompletedTime(todayQuestInfo.m_dtCompletedTime) ;
						questItem.MakeFlag();
					}
				}
			}
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}	
	}
	
	// CG_EVENT_LIST
	public void recv_CG_EVENT_LIST( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			EventQuestInfo eventQuestInfo = null;
			
        	// The event list is cleared and rebuilt on every successful reply.
        	GlobalObj.eventQuestInfoList.m_list.Clear();
        	
        	int size = m_packetReader.GetInt32();
        	for( int i = 0; i < size; i++ )
        	{	
        		eventQuestInfo = new EventQuestInfo();
        		eventQuestInfo.m_nID = m_packetReader.GetInt32();
        		eventQuestInfo.m_nType = m_packetReader.GetInt32();
        		eventQuestInfo.m_sTitle = m_packetReader.GetStringToUTF8();
        		eventQuestInfo.m_sDesc = m_packetReader.GetStringToUTF8();
        		eventQuestInfo.m_byDays = m_packetReader.GetByte();
        		eventQuestInfo.m_dStartDateTime = m_packetReader.GetDateTime();
        		eventQuestInfo.m_dEndDateTime = m_packetReader.GetDateTime();
				eventQuestInfo.m_nStartTimeHour = m_packetReader.GetInt32();
        		eventQuestInfo.m_nEndTimeHour = m_packetReader.GetInt32();
        		eventQuestInfo.m_nConditionType = m_packetReader.GetInt32();
        		eventQuestInfo.m_nConditionParam = m_packetReader.GetInt32();
        			
        		// Each event carries exactly two reward pairs, written into reward slots 0 and 1
        		// of EventQuestInfo.
        		for( int j = 0; j < 2; j++ )
        		{
        			eventQuestInfo.m_rewardInfo[ j ].m_nType = m_packetReader.GetInt32();
        			eventQuestInfo.m_rewardInfo[ j ].m_nValue = m_packetReader.GetInt32();  
        		}	
        		
        		GlobalObj.eventQuestInfoList.m_list.Add( eventQuestInfo );
        	}
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}
	}	
	
	// CG_CLEAR_EVENT
	public void recv_CG_CLEAR_EVENT( int type, byte[] data )
	{
	}
	
	// CG_FRIEND_LIST
	public void recv_CG_FRIEND_LIST( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{
			GameFriendInfo info = null;
			// The friend list is rebuilt from scratch. After the list event,
			// EVENT_REQUEST_FRIENDGAMEINFO asks for each friend's game details.
			GlobalObj.gameFriendList.m_list.Clear();
			
			int nSize = m_packetReader.GetInt32();
			for( int i = 0; i < nSize; i++ )
			{
				info = new GameFriendInfo();
				info.m_lUserID 				= m_packetReader.GetInt64();
				info.m_sName 				= m_packetReader.GetStringToUTF8();
				info.m_nStar 				= m_packetReader.GetInt32();
				info.m_nRobotType 			= m_packetReader.GetByte();
				info.m_bInviteMsg 			= m_packetReader.GetBool();
				info.m_nClearMission 		= m_packetReader.GetInt32();
				info.m_nMemoryCardType 		= m_packetReader.GetInt32();
				info.m_nMemoryCardLevel 	= m_packetReader.GetInt32();
				info.m_dtUseTime 			= m_packetReader.GetDateTime();
				info.m_dtHeartTime			= m_packetReader.GetDateTime();
				
				GlobalObj.gameFriendList.m_list.Add( info );
			}

			SwEventManager.instance.FireEvent( false, "EVENT_NOTIFY_UPDATE_GAMEFRIENDLIST" );
			SwEventManager.instance.FireEvent( false, "EVENT_REQUEST_FRIENDGAMEINFO" );
		}
		else // 0 for success others are plant from server
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
	}
	
	// CG_ADD_FRIEND
	public void recv_CG_ADD_FRIEND( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{
			GlobalObj.findFriendList.SetNotify();
			SwEventManager.instance.FireEvent( false, "EVENT_ADD_FRIEND" );			
		}
		else // 0 for success others are plant from server
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}	
	}
	
	// CG_DEL_FRIEND
	public void recv_CG_DEL_FRIEND( int type, byte[] data )
	{	
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{
			// The server echoes the removed user ID, which is removed locally before the list
			// event fires.
			long lUserID = m_packetReader.GetInt64();
			
			GlobalObj.gameFriendList.DelInfo( lUserID );
			
			SwEventManager.instance.FireEvent( false, "EVENT_NOTIFY_UPDATE_GAMEFRIENDLIST" );
		}
		else // 0 for success others are plant from server
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
	}
	
	// CG_MEMO_LIST
	public void recv_CG_MEMO_LIST( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{
			MsgInfo info = null;
			// The list type byte is read into type to move the reader past it.
			type = (int)m_packetReader.GetByte();
			int nSize = m_packetReader.GetInt32();
			for( int i = 0; i < nSize; i++ )
			{
				info = new MsgInfo();
				info.m_lID 					= m_packetReader.GetInt64();
				info.m_nType 				= m_packetReader.GetByte();
				info.m_lSendUserID 			= m_packetReader.GetInt64();
				info.m_sSendUserName 		= m_packetReader.GetStringToUTF8();
				info.m_dSendDateTime 		= m_packetReader.GetDateTime();
				info.m_nParam 				= m_packetReader.GetInt32();
				info.m_sTitle 				= m_packetReader.GetStringToUTF8();
				info.m_sMemo 				= m_packetReader.GetStringToUTF8();	

				// Entries are added to msgList without clearing it first.
				GlobalObj.msgList.Add( info );
			}	
			
			SwEventManager.instance.FireEvent( false, "EVENT_UPDATE_MSGLIST" );
		}
		else // 0 for success others are plant from server
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}	
	}
	
	// CG_SEND_MEMO
	public void recv_CG_SEND_MEMO( int type, byte[] data )
	{
		GlobalObj.progressPanel.Hide();
		
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			int nType = m_packetReader.GetByte();
			// A successful friend-request memo counts toward quests through SendHeart(5).
			if( nType == (int)CommonDef.MEMO_TYPE.MT_REQ_FRIEND )
			{
				GlobalObj.questMng.SendHeart( 5 );
			}
				
			GlobalObj.infoDlgMng.ShowDialog( "#UI_INFODLG_MSG_SEND_MSG_SUCCESS", InfoDlgPanel.EBtnStyle.eST_Time );
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
	}
	
	// CG_RECV_MEMO
	public void recv_CG_RECV_MEMO( int type, byte[] data )
	{
		GlobalObj.progressPanel.Hide();
		
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			// The card block is always read, even when the memo is not a card reward. This keeps
			// the reader aligned and gives the card dialogs their data.
			long lID = m_packetReader.GetInt64();							// request id
			GlobalObj.myInfo.nLCell = m_packetReader.GetInt32();   			// 보유 LCELL
        	GlobalObj.myInfo.nRCoin = m_packetReader.GetInt32();   			// 보유 RCOIN
        	GlobalObj.myInfo.nECan = m_packetReader.GetInt32();    			// 보유 ECAN
        	GlobalObj.myInfo.nHeart = m_packetReader.GetInt32();   			// 보유 HEART

			MemoryCardInfo info = new MemoryCardInfo();
			info.lID 		= m_packetReader.GetInt64();					// 카드_idx
			info.nType 		= m_packetReader.GetInt32();					// 타입(바코드)
			info.nLevel 	= m_packetReader.GetInt32();					// 레벨
			info.nExp 		= m_packetReader.GetInt32();					// 경험치

			string message = string.Empty;
			// The reward type comes from the locally stored memo, not from the packet. An ID not
			// in msgList still updates the balances, but shows nothing and leaves the list as it
			// is.
			MsgInfo msgInfo = GlobalObj.msgList.Find( lID );
			if( msgInfo != null )
			{
				switch( (CommonDef.MEMO_TYPE)msgInfo.m_nType )
				{
				// Heart
				case CommonDef.MEMO_TYPE.MT_SEND_POINT:
	            case CommonDef.MEMO_TYPE.MT_EVENT_POINT:
	               	GlobalObj.myInfo.nHeart -= msgInfo.m_nParam;  // 보유 HEART 증감
					message = GlobalObj.GetLocalizeString( "#UI_MSGDEPO_MSG_RECV_HEART" );
					GlobalObj.infoDlgMng.ShowRewardDialog(message, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_Heart, msgInfo.m_nParam, null); // 보상획득	               	
	               	break;
	            // LCELL
	            case CommonDef.MEMO_TYPE.MT_PRESENT: 
	            case CommonDef.MEMO_TYPE.MT_EVENT_CASH: 
				    GlobalObj.myInfo.nLCell -= msgInfo.m_nParam;  // 보유 LCELL 증감
					message = GlobalObj.GetLocalizeString( "#UI_MSGDEPO_MSG_RECV_LCELL" );
					GlobalObj.infoDlgMng.ShowRewardDialog(message, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_LCell, msgInfo.m_nParam, null); // 보상획득					
					break;
				// MemoryCard
				case CommonDef.MEMO_TYPE.MT_EVENT_CARD: 
					message = GlobalObj.GetLocalizeString( "#UI_MSGDEPO_MSG_RECV_CARD" );
					GlobalObj.infoDlgMng.ShowRewardDialog(message, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_MemoryCardFixed, 0, info); // 보상획득	
					break;
				// RCOIN
				case CommonDef.MEMO_TYPE.MT_EVENT_MONEY: 
					GlobalObj.myInfo.nRCoin -= msgInfo.m_nParam;  // 보유 RCOIN 증감
					message = GlobalObj.GetLocalizeString( "#UI_MSGDEPO_MSG_RECV_RCOIN" );
					GlobalObj.infoDlgMng.ShowRewardDialog(message, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_RCoin, msgInfo.m_nParam, null); // 보상획득	
					break;
				// Script
				case CommonDef.MEMO_TYPE.MT_SCR_CARD:
				case CommonDef.MEMO_TYPE.MT_SCR_CASH:
				case CommonDef.MEMO_TYPE.MT_SCR_MONEY: 
				case CommonDef.MEMO_TYPE.MT_SCR_POINT: 
					// Script memo types treat m_nParam as a shop ID and reuse ShowRewardDialog
					// with that item's buy type and amount.
					ScriptShopItemInfo scriptShopItemInfo = GlobalObj.scriptMng.FindShopItem( msgInfo.m_nParam );
					if( scriptShopItemInfo != null )
					{
						ShowRewardDialog( scriptShopItemInfo.m_nBuyType, scriptShopItemInfo.m_nBuyParam1, info );
					}
					break;
				// ECAN
				case CommonDef.MEMO_TYPE.MT_EVENT_COIN: 
					GlobalObj.myInfo.nECan -= msgInfo.m_nParam;  // 보유 ECAN 증감
					message = GlobalObj.GetLocalizeString( "#UI_MSGDEPO_MSG_RECV_ECAN" );
					GlobalObj.infoDlgMng.ShowRewardDialog(message, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_ECan, msgInfo.m_nParam, null); // 보상획득	
					break;
				}
				// The claimed memo is removed only after its dialog is shown, and listeners are
				// then told to redraw.
				GlobalObj.msgList.DelInfo( lID );
				SwEventManager.instance.FireEvent( false, "EVENT_UPDATE_MSGLIST" );
			}
			
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}	
	}
	/// <summary>
	/// Shared by the quest, memo and shop handlers. For currency types it subtracts _value from the
	/// matching myInfo balance and shows the reward dialog. For card types it shows cardInfo.
	/// eBT_Heart and unlisted types show nothing.
	/// </summary>
	void ShowRewardDialog( int buyType, int _value, MemoryCardInfo cardInfo )
	{
        string message = string.Empty;
		
		switch( (CommonDef.EBuyType)(buyType) )
        {
        case CommonDef.EBuyType.eBT_ECan:
			GlobalObj.myInfo.nECan -= _value;  // 보유 ECAN 증감
			message = GlobalObj.GetLocalizeString( "#UI_MSGDEPO_MSG_RECV_ECAN" );
			GlobalObj.infoDlgMng.ShowRewardDialog(message, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_ECan, _value, null); // 보상획득
			break;
		case CommonDef.EBuyType.eBT_RCoin:
			GlobalObj.myInfo.nRCoin -= _value;  // 보유 RCOIN 증감
			message = GlobalObj.GetLocalizeString( "#UI_MSGDEPO_MSG_RECV_RCOIN" );
			GlobalObj.infoDlgMng.ShowRewardDialog(message, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_RCoin, _value, null); // 보상획득
			break;
		case CommonDef.EBuyType.eBT_LCell:
			GlobalObj.myInfo.nLCell -= _value;  // 보유 LCELL 증감
			message = GlobalObj.GetLocalizeString( "#UI_MSGDEPO_MSG_RECV_LCELL" );
			GlobalObj.infoDlgMng.ShowRewardDialog(message, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_LCell, _value, null); // 보상획득
			break;
		case CommonDef.EBuyType.eBT_MemoryCardRandom:
			message = GlobalObj.GetLocalizeString( "#UI_MSGDEPO_MSG_RECV_CARD" );
			GlobalObj.infoDlgMng.ShowRewardDialog(message, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_MemoryCardRandom, 0, cardInfo); // 보상획득
			break;
		case CommonDef.EBuyType.eBT_MemoryCardFixed:
			message = GlobalObj.GetLocalizeString( "#UI_MSGDEPO_MSG_RECV_CARD" );
			GlobalObj.infoDlgMng.ShowRewardDialog(message, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_MemoryCardFixed, 0, cardInfo); // 보상획득
			break;
		case CommonDef.EBuyType.eBT_Heart:
			break;
		}		
	}
	
	// CG_DEL_MEMO
	public void recv_CG_DEL_MEMO( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}
	}
	
	// CG_NOTIFICATION 
	public void recv_CG_NOTIFICATION( int type, byte[] data )
	{		
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			// 새로운 편지가 도착하면 요청전까지는 우편 버튼의 이미지를 알려주기 위해서.
			int nType	= m_packetReader.GetByte();						
			
			// Only MT_DEL_FRIEND carries an extra field, the user ID. The other types read nothing
			// more.
			switch( (CommonDef.MEMO_TYPE)nType )
			{
			case CommonDef.MEMO_TYPE.MT_REQ_FRIEND:
				// A friend request prompts a reload of the friend memo tab through
				// EVENT_REQUEST_MSGLIST.
				SwEventManager.instance.FireEvent( false, "EVENT_REQUEST_MSGLIST", MsgDepositoryPanelTab.EType.eT_Friend );
				break;
			case CommonDef.MEMO_TYPE.MT_ADD_FRIEND:
	       		SwEventManager.instance.FireEvent( false, "EVENT_ADD_FRIEND" );
				break;
			case CommonDef.MEMO_TYPE.MT_DEL_FRIEND:						
				long userID = m_packetReader.GetInt64();
				GlobalObj.gameFriendList.DelInfo( userID );
				
				SwEventManager.instance.FireEvent( false, "EVENT_NOTIFY_UPDATE_GAMEFRIENDLIST" );
				break;
			}
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}
	}
	
	// CG_SEND_ITEM 
	public void recv_CG_SEND_ITEM( int type, byte[] data )
	{		
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}
	}

	public void recv_CG_LIVE_CHECK( int type, byte[] data )
	{		
		// 보유중인 데이터가 없다.
	}
	
	// CG_RECOMMEND_LIST
	public void recv_CG_RECOMMEND_LIST( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{
			FindFriendInfo info = null;
			// The candidate list is rebuilt on each reply.
			GlobalObj.findFriendList.Clear();
			
			int nSize = m_packetReader.GetInt32();
			for( int i = 0; i < nSize; i++ )
			{
				info = new FindFriendInfo();
				info.m_lUserID 				= m_packetReader.GetInt64();
				info.m_sName 				= m_packetReader.GetStringToUTF8();

				// 이미 친구이면 리스트에 넣지 않는다.
				if( GlobalObj.gameFriendList.Contains( info.m_lUserID ) == false )
				{
					// This filter depends on gameFriendList already being loaded; candidates who
					// are already friends are left out.
					GlobalObj.findFriendList.Add( info );
				}
			}
			
			GlobalObj.findFriendList.SetNotify();
		}
		else // 0 for success others are plant from server
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}	
	}

	public void recv_CG_GAME_START( int type, byte[] data )
	{
		GlobalObj.progressPanel.Hide();
		
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
				
		if( result == 0 )
		{
			// Balances, refresh time and play count are stored before the UI moves to the loading
			// state. On failure the UI state stays as it was.
			GlobalObj.myInfo.nRCoin = m_packetReader.GetInt32(); 					// RCOIN
			GlobalObj.myInfo.nECan = m_packetReader.GetInt32(); 					// ECAN
			GlobalObj.myInfo.dtCoinLastRefreshTime = m_packetReader.GetDateTime();	// ECAN 마지막 갱신 시간
			GlobalObj.myInfo.nPlayCnt = m_packetReader.GetInt32();					// 플레이 횟수
			
			GlobalObj.panelMng.SetNextState( CommonDef.EUIState.eUIS_Loading );		
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}
		
	}
	
	public void recv_CG_GAME_RESULT( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
	
		if( result == 0 )
		{
			GlobalObj.infoDlgMng.SetLock( true );					// 게임 리절트 서버에서 보청 처리, 창 닫을 때 문이보이는 시도를 할때 lock걸어준다.
			GlobalObj.questMng.UpdateGameStartInfo(  GlobalObj.gameStartInfo );//미션결과보고 후 데이터 초기화
			GlobalObj.questMng.UpdateGameEndInfo(  GlobalObj.gameEndInfo );//미션결과보고 후 데이터 초기화
			
			// Three values are read on every success, and the rest only when the stage was
			// cleared, so the payload length depends on this flag.
			bool bClearResult = m_packetReader.GetBool();
			
			GlobalObj.myInfo.nLCell = m_packetReader.GetInt32();
			GlobalObj.myInfo.nRCoin = m_packetReader.GetInt32();
			
			// 게임완료이면
			if( bClearResult == true )
			{
				GlobalObj.myInfo.nStar = m_packetReader.GetInt32();
				
				int nMyExp = m_packetReader.GetInt32();
				MemoryCardInfo cardInfo = GlobalObj.memoryCardList.Find( GlobalObj.myInfo.lMyMemoryCardID );
				if( cardInfo != null )
				{
					// The server sends total exp, and the difference drives quests and the dialog.
					// For example, 40 before and 65 received shows and adds 25.
					int nDiffExp = nMyExp - cardInfo.nExp;
					
					cardInfo.nExp = nMyExp;
					GlobalObj.questMng.AddMemoryCardExp( nDiffExp );
					GlobalObj.infoDlgMng.ShowRewardDialog("#UI_INFODLG_MSG_REWARD_EXPUP", InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_Exp, nDiffExp, cardInfo ); // 보상획득
				}
				
				// Partner exp is always read, even when that card is missing locally, to keep the
				// reader aligned.
				int nPartnerExp = m_packetReader.GetInt32();
				cardInfo = GlobalObj.memoryCardList.Find( GlobalObj.myInfo.lPartnerMemoryCardID );
				if( cardInfo != null )
				{
					int nDiffExp = nPartnerExp - cardInfo.nExp;
					
					cardInfo.nExp = nPartnerExp;
					GlobalObj.questMng.AddMemoryCardExp( nDiffExp );
					GlobalObj.infoDlgMng.ShowRewardDialog("#UI_INFODLG_MSG_REWARD_EXPUP", InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_Exp, nDiffExp, cardInfo ); // 보상획득
				}
				
				int missionID = m_packetReader.GetInt32();
				MissionResultInfo info = GlobalObj.missionResultList.Find( missionID );
				if( info != null )
				{
					// Both branches read the same four fields and throw away the repeated mission
					// ID.
					m_packetReader.GetInt32();									// missionID
					info.m_nScore = m_packetReader.GetInt32();					// score
					info.m_nAchievementRate = m_packetReader.GetInt32();		// achieve rate
					info.m_bySubMissionFlag = m_packetReader.GetByte();			// sub mission list( A, B, C, D, E )					
				}
				else
				{
					info = new MissionResultInfo();
					info.m_nID = missionID;
					m_packetReader.GetInt32();	// missionID
					info.m_nScore = m_packetReader.GetInt32();	// 최고 점수
					info.m_nAchievementRate = m_packetReader.GetInt32(); // 최고 달성률
					info.m_bySubMissionFlag = m_packetReader.GetByte();	// 서브 미션 클리어 플래그( A, B, C, D, E )
					
					GlobalObj.missionResultList.Add( info );
				}
				
				// 보상( submission reward, clear reward ) 처리
				bool[] bReward = new bool[5];
				// Indexes 0 to 4 are the five sub-missions and index 5 is the stage clear. bReward
				// has no slot 5 because the clear reward is handled separately below.
				int[] nLCell = new int[6];
				int[] nRCoin = new int[6];
				MemoryCardInfo[] reward = new MemoryCardInfo[6];

				for( int i = 0; i < bReward.Length; i++ )
				{
					bReward[i] = m_packetReader.GetBool();	
				}

				for( int i = 0; i < nLCell.Length; i++ )
				{
					nLCell[i] = m_packetReader.GetInt32();	
				}
				for( int i = 0; i < nRCoin.Length; i++ )
				{
					nRCoin[i] = m_packetReader.GetInt32();	
				}
			
				for( int i = 0; i < reward.Length; i++ )
				{
					reward[i] = new MemoryCardInfo();
					reward[i].lID = m_packetReader.GetInt64();
					reward[i].nType = m_packetReader.GetInt32();
					reward[i].nLevel = m_packetReader.GetInt32();
					reward[i].nExp = m_packetReader.GetInt32();
				}
				
				// For each sub-mission, only the first non-zero reward kind is shown: LCell, else
				// RCoin, else a card with a non-zero ID. Dialog keys are 1-based, so i = 0 uses
				// suffix 1.
				for( int i = 0; i < bReward.Length; i++ )
				{
					if( bReward[i] == true )
					{
						if( nLCell[i] != 0 )
						{
							GlobalObj.myInfo.nLCell -= nLCell[i];	
							GlobalObj.infoDlgMng.ShowRewardDialog("#UI_INFODLG_MSG_REWARD_SUBMISSION_"+(i+1), InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_LCell, nLCell[i], null ); // 보상획득
						}
						else if( nRCoin[i] != 0 )
						{
							GlobalObj.myInfo.nRCoin -= nRCoin[i];								
							GlobalObj.infoDlgMng.ShowRewardDialog("#UI_INFODLG_MSG_REWARD_SUBMISSION_"+(i+1), InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_RCoin, nRCoin[i], null ); // 보상획득
						}	
						else if( reward[i].lID != 0 )
						{
							GlobalObj.infoDlgMng.ShowRewardDialog("#UI_INFODLG_MSG_REWARD_SUBMISSION_"+(i+1), InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_MemoryCardFixed, 0, reward[i] ); // 보상획득
						}
					}	
				}
				
				// 스테이지 클리어 보상
				SwEventParam<int, object> eventParam = new SwEventParam<int, object>();
				// The clear reward prefers RCoin over a card. The card case passes the literal 7
				// as param1 and the card as param2.
				if( nRCoin[5] != 0 )
				{
					GlobalObj.myInfo.nRCoin -= nRCoin[5];
					eventParam.param1 = (int)CommonDef.EBuyType.eBT_RCoin;
					eventParam.param2 = nRCoin[5];
					SwEventManager.instance.FireEvent( false, "EVENT_GAMERESULT_CLEARREWARD", eventParam );							
				}
				else if( reward[5].lID != 0 )
				{
					eventParam.param1 = 7;
					eventParam.param2 = reward[5];
					SwEventManager.instance.FireEvent( false, "EVENT_GAMERESULT_CLEARREWARD", eventParam );			
				}	
				
			}
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError( type, result );
		}	
		
		// Fired after both the success and the error branch, so listeners always see the result
		// flow finish.
		SwEventManager.instance.FireEvent( false, "EVENT_GAMERESULT_END" );
	}
	
	// CG_REQ_ATTEND
	public void recv_CG_REQ_ATTEND( int type, byte[] data )
	{		
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{		
			// On success the attendance fields are replaced and the attendance panel is queued. A
			// non-zero result changes nothing.
			GlobalObj.myInfo.nAttendance = m_packetReader.GetInt32();
			GlobalObj.myInfo.dtAttendanceTime = m_packetReader.GetDateTime();
			
			// 출석중이면 출석 보상 팝업 페이지 출력
			GlobalObj.panelMng.ShowSeq( CommonDef.EPanelID.ePID_Attendance );
		}
		else
		{
		}
	}
	
	// CG_REG_REGID
	public void recv_CG_REG_REGID( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{		
		}
		
		// Login completes whatever the result is, and reaching eLS_Completed also turns on Run's
		// keep-alive.
		GlobalObj.loginMng.SetNextState( CommonDef.ELoginState.eLS_Completed );
	}
	
	// CG_USER_RECEIVE
	public void recv_CG_USER_RECEIVE( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{		
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}
	}
	
	// CG_USER_INVITE
	public void recv_CG_USER_INVITE( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{	
			GlobalObj.myInfo.nLCell = m_packetReader.GetInt32();
			GlobalObj.myInfo.nRCoin = m_packetReader.GetInt32();		
			GlobalObj.myInfo.nFriendInvitationCnt = m_packetReader.GetInt32();
			
			// The reward kind and amount follow the new balances. Currency rewards are subtracted
			// from the balances just set, and ticket rewards only show a dialog.
			int nBuyType = m_packetReader.GetInt32();			
			int nBuyPrice = m_packetReader.GetInt32();
			
			switch( (CommonDef.EBuyType)nBuyType )
			{
			case CommonDef.EBuyType.eBT_RCoin:
				GlobalObj.myInfo.nRCoin -= nBuyPrice;
				GlobalObj.infoDlgMng.ShowRewardDialog("#UI_INFODLG_MSG_INVITATION_REWARD",
					InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_RCoin, nBuyPrice, null); 
				break;
			case CommonDef.EBuyType.eBT_LCell:
				GlobalObj.myInfo.nLCell -= nBuyPrice;
				GlobalObj.infoDlgMng.ShowRewardDialog("#UI_INFODLG_MSG_INVITATION_REWARD",
					InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_LCell, nBuyPrice, null); 
				break;
			case CommonDef.EBuyType.eBT_MemoryCardTicket:
				GlobalObj.infoDlgMng.ShowRewardDialog("#UI_INFODLG_MSG_INVITATION_REWARD",
					InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_MemoryCardTicket, nBuyPrice, null); 
				break;
			}
			SwEventManager.instance.FireEvent( false, "EVENT_UPDATE_INVITATION_EVENT" );
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}
	}

	// CG_BROADCASTING
	public void recv_CG_BROADCASTING( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		// There is no result code: the payload starts directly with the broadcast fields, and the
		// event is queued with a delay argument of 4.
		BroadcastInfo info = new BroadcastInfo();
		info.m_nType 			= m_packetReader.GetInt32();
		info.m_nMemoryCardType 	= m_packetReader.GetInt32();
		info.m_sNickName 		= m_packetReader.GetStringToUTF8();
		
		SwEventManager.instance.FireEventDelay( 4, "EVENT_INSERT_BROADCAST_INFO", info );
	}

	// CG_ADMIN_NOTICE
	public void recv_CG_ADMIN_NOTICE( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		// The leading Int32 is skipped, and the text fills the {0} placeholder of the localized
		// template.
		m_packetReader.GetInt32();
		string message = string.Format( GlobalObj.GetLocalizeString( "#UI_BROADCASTPANEL_MSG_NOTICE" ), 
			m_packetReader.GetStringToUTF8() );
		
		SwEventManager.instance.FireEvent( false, "EVENT_INSERT_BROADCAST", message );
	}
	
	// CG_MEMBER_SECESSION
	public void recv_CG_MEMBER_SECESSION( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		// 성공시
		if( result == 0 )
		{	
			// On success, leaving the game fires the same quit event as OnDisconnectOk.
			SwEventManager.instance.FireEvent( true, "EVENT_QUIT_GAME" );
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}
	}
	
	// CG_EXP_CARD     	
	public void recv_CG_EXP_CARD( int type, byte[] data )
	{	
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
	
		if( result == 0 )
		{
			// Reply order is RCoin total, card ID, then new exp. A card missing locally ends the
			// handler with no changes.
			int nRCoin = m_packetReader.GetInt32();
        	long lID = m_packetReader.GetInt64();
			int nExp = m_packetReader.GetInt32();
			MemoryCardInfo src = GlobalObj.memoryCardList.Find( lID );
			if( src == null )
			{
				return;
			}
			MemoryCardInfo srcBefore = new MemoryCardInfo();
			srcBefore.lID = src.lID;
			srcBefore.nType = src.nType;
			srcBefore.nLevel = src.nLevel;
			srcBefore.nExp = src.nExp;
			
			MemoryCardInfo result2 = new MemoryCardInfo();
			result2.lID = src.lID;
			result2.nType = src.nType;
			result2.nLevel = src.nLevel;
			result2.nExp = nExp;
			
			ScriptMemoryCardInfo scriptInfo = GlobalObj.scriptMng.GetMemoryCardInfo( src.nType );

			GlobalObj.infoDlgMng.ShowUpgradeDialog( "#UI_INFODLG_MSG_UPGRADE_EXP", CommonDef.EInfoDlgType.eIDT_UpgradeExp, InfoDlgPanel.EBtnStyle.eST_None, CommonDef.EBuyType.eBT_MemoryCardFixed, 0, result2, srcBefore );
			
			// Spent RCoin is the old total minus the new one and must be worked out before nRCoin
			// is replaced. For example, 500 held and 320 returned reports 180.
			GlobalObj.questMng.UpdateRCoin( 0, GlobalObj.myInfo.nRCoin - nRCoin );	// 사용한 RCOIN 만큼 퀘스트 처리
			GlobalObj.myInfo.nRCoin = nRCoin;
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}
	}
	
	// CG_RANKING_LIST     	
	public void recv_CG_RANKING_LIST( int type, byte[] data )
	{	
		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
	
		if( result == 0 )
		{
			int _StageType = m_packetReader.GetInt32();
			// Only stage types 0 to 2 carry the three rank fields. For any other value they are
			// not read before the list size.
			if( 0 <= _StageType && _StageType < 3 )
			{
				GlobalObj.myInfo.m_rankInfo[ _StageType ].nRank = m_packetReader.GetInt32();
				GlobalObj.myInfo.m_rankInfo[ _StageType ].nScore = m_packetReader.GetInt32();
				GlobalObj.myInfo.m_rankInfo[ _StageType ].nBestScore = m_packetReader.GetInt32();
			}				
			
			int size = m_packetReader.GetInt32();	
			RankInfo info = null;
			List< RankInfo > rankList = new List< RankInfo >();
			for( int i = 0; i < size; i++ )
			{
	        	info = new RankInfo();
				info.m_lID = m_packetReader.GetInt64();
				info.m_sNickName = m_packetReader.GetStringToUTF8();
				info.m_sScore = m_packetReader.GetInt32();
				
	        	rankList.Add( info );
			}
			
			SwEventManager.instance.FireEvent( false, "EVENT_UPDATE_RANK", rankList );
			// The rank list event fires before the panel opens, and the stage type is passed to
			// the panel as its last parameter.
			SwEventManager.instance.FireEvent( true, "EVENT_SHOW_PANEL", new PanelParam( true, CommonDef.EPanelID.ePID_Rank, 0, _StageType ) );
			
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}	
	}
	
	// CG_OPEN_MISSION     	
	public void recv_CG_OPEN_MISSION( int type, byte[] data )
	{
		GlobalObj.progressPanel.Hide();

		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			int nMissionID 	= m_packetReader.GetInt32();
        	GlobalObj.myInfo.nRCoin = m_packetReader.GetInt32();   
			// The mission check event fires before the cooldown reset for the returned mission ID.
			SwEventManager.instance.FireEvent( false, "EVENT_CHECKMISSION_COMPLETED" );	
        	
			SwEventManager.instance.FireEvent( false, "EVENT_RESET_MISSIONCOOLTIME", nMissionID );	
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}
	}	
	
	// CB_RECEIPT_GOOGLE     	
	public void recv_CB_RECEIPT_GOOGLE( int type, byte[] data )
	{
		GlobalObj.progressPanel.Hide();

		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			// On success the returned Int64 receipt is passed to CG_USER_CHARGE through
			// GlobalObj.networkBridge. recv_CG_USER_CHARGE later clears the stored purchase keys
			// for LCell items.
			GlobalObj.networkBridge.send_CG_USER_CHARGE( GlobalObj.uiShareInfo.m_googlePurchaseInfo.nShopItemID, m_packetReader.GetInt64() );		
		}
		else
		{
			// 보상을 받지 못했으면 에러메시지 출력
			ResourceManager.instance.DelKey( "BILL_PURCHASEINFO_KEY" ); 
			// On failure the stored purchase data is cleared right away, before the error is
			// reported.
			ResourceManager.instance.DelKey( "BILL_SIGNATURE_KEY" ); 
			GlobalObj.errorProcess.OnPacketError(type, result);
		}
		
		// The connection is closed after every receipt reply. A bridge set to eT_Billing sends no
		// logout first.
		Disconnect();
	}		
	
	// CB_RECEIPT_APPLE     	
	public void recv_CB_RECEIPT_APPLE( int type, byte[] data )
	{	
		GlobalObj.progressPanel.Hide();

		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32(); // 0 if success
		
		if( result == 0 )
		{
		    // On success the payload holds the new RCoin total, which replaces the held amount
		    // directly.
		    GlobalObj.myInfo.nRCoin = m_packetReader.GetInt32();   // 보유 RCOIN
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}		
	}	

	// CB_RECEIPT_NAVER     	
	public void recv_CB_RECEIPT_NAVER( int type, byte[] data )
	{
		GlobalObj.progressPanel.Hide();

		m_packetReader.SetData( data );
		
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
			// Takes the shop item ID from the same purchase info holder as the first receipt
			// handler.
			GlobalObj.networkBridge.send_CG_USER_CHARGE( GlobalObj.uiShareInfo.m_googlePurchaseInfo.nShopItemID, m_packetReader.GetInt64() );		
		}
		else
		{
			ResourceManager.instance.DelKey( "BILL_PURCHASEINFO_KEY" ); 
			ResourceManager.instance.DelKey( "BILL_SIGNATURE_KEY" ); 
			GlobalObj.errorProcess.OnPacketError(type, result);
		}
		
		Disconnect();
	}

	// CG_DEBUG_CMD
	public void recv_CG_DEBUG_CMD( int type, byte[] data )
	{
		m_packetReader.SetData( data );
		
		// Success needs no local change. Failures go to the shared error handler.
		int result = m_packetReader.GetInt32();
		
		if( result == 0 )
		{
		}
		else
		{
			GlobalObj.errorProcess.OnPacketError(type, result);
		}
	}
#endregion
}
