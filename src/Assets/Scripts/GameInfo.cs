/*
 * Plain data classes for robot entries, friends, rewards and options, plus list wrappers that look
 * friends up by id. FriendGameInfoList, KakaoFriendList and KakaoInviteFriendList derive from
 * Observer and override Notify to call the delegate passed in with the list itself. GameFriendList
 * has no notification. Every lookup and removal is a linear scan over m_list that stops at the
 * first match, so duplicate ids after the first are neither found nor removed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Mono.Data.SqliteClient;


/// <summary>
/// Per-robot stats. The constructor sizes m_nLockMemoryCardType to three entries, which stay 0
/// until filled.
/// </summary>
public class ScriptRobotInfo
{
    
    public int m_nType;
    public string m_sName;
    public string m_sDesc;
    public string m_sAttrSpriteName;
    public int m_nAttrMaxEnergy;
    public float m_fAttrAttack;
    public float m_fAttrMaxSpeed;
    public float m_fAttrAccelelation;
    public int m_nPriceLCell;
    public int[] m_nLockMemoryCardType;


    public ScriptRobotInfo()
    {
        m_nLockMemoryCardType = new int[3];
    }


}



/// <summary>
/// Carries both the Kakao id and the game user id, so FriendGameInfoList can find an entry by
/// either one through Find or FindForKakao.
/// </summary>
public class FriendGameInfo
{
    public long m_lKakaoID; //카카오 아이디
    public long m_lUserID; //카카오 db id
    public string m_sName;


    public int m_nClearMission;
    public int m_nStar;
    public int m_nRobotType;
    public int m_nMemoryCardType;
    public int m_nMemoryCardLevel;
    public DateTime m_dtUseTime;
    public DateTime m_dtHeartTime;    //하트 보낸 시간
    public bool m_bInviteMsg;
}

/// <summary>
/// The string fields start non-null with fixed default text until they are assigned.
/// </summary>
public class KakaoFriendInfo 
{
    public long m_lKakaoID;
    public string m_sName = "nono";
    public string m_sProfileUrl = "http://192.168.37.5/user1.png";
    public string m_sNickname = "yesyes";
    public bool m_bMsgBlocked;
}

/// <summary>
/// Same fields as FriendGameInfo but without the Kakao id. GameFriendList looks entries up by
/// m_lUserID.
/// </summary>
public class GameFriendInfo 
{
    public long m_lUserID; //카카오 db id
    public string m_sName;


    public int m_nClearMission;
    public int m_nStar;
    public int m_nRobotType;
    public int m_nMemoryCardType;
    public int m_nMemoryCardLevel;
    public DateTime m_dtUseTime;
    public DateTime m_dtHeartTime;    //하트 보낸 시간		
    public bool m_bInviteMsg;
}




// 이 리스트안에 정보들은 키카오에서 받아온다 하트및 너트 보내기 때문에 
//유저ID를 우리쪽에서 다시 받아와야한다. 

public class FriendGameInfoList : Observer<observer_UpdateFriendGameInfoList>
{
    
    public List<FriendGameInfo> m_list = new List<FriendGameInfo>();

    /// <summary>
    /// Removes the first entry whose m_lUserID equals id and stops there, so the loop never goes on
    /// over shifted indexes. An id that is not in the list leaves it unchanged.
    /// </summary>
    public void  DelInfo(long id)
    {
        for (int i = 0; i < m_list.Count; i++)
        {
            if( id == m_list[i].m_lUserID)
            {    
                m_list.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Matches on the game user id and returns null when nothing matches.
    /// </summary>
    public FriendGameInfo Find(long id)
    {
        for (int i = 0; i < m_list.Count; i++)
        {
            if (id == m_list[i].m_lUserID)
            {
                return m_list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on the Kakao id rather than the game user id, and returns null when nothing matches.
    /// </summary>
    public FriendGameInfo FindForKakao(long kakaoID)
    {
        for (int i = 0; i < m_list.Count; i++)
        {
            if (kakaoID == m_list[i].m_lKakaoID)
            {
                return m_list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Passes the whole list object to the delegate, so observers read m_list directly.
    /// </summary>
    protected override void Notify(observer_UpdateFriendGameInfoList obj)
    {
        obj.Invoke(this);
    }
}

public class KakaoFriendList : Observer<observer_UpdateKakaoFriendList>
{

    public List<KakaoFriendInfo> m_list = new List<KakaoFriendInfo>();

    /// <summary>
    /// Removes only the first entry with this Kakao id.
    /// </summary>
    public void DelInfo(long id)
    {
        for (int i = 0; i < m_list.Count; i++)
        {
            if (id == m_list[i].m_lKakaoID)
            {
                m_list.RemoveAt(i);
                break;
            }
        }
    }

    public KakaoFriendInfo Find(long id)
    {
        for (int i = 0; i < m_list.Count; i++)
        {
            if (id == m_list[i].m_lKakaoID)
            {
                return m_list[i];
            }
        }
        return null;
    }


    protected override void Notify(observer_UpdateKakaoFriendList obj)
    {
        obj.Invoke(this);
    }
}

/// <summary>
/// Holds the same entry type as KakaoFriendList but has no Find. Entries are removed by Kakao id.
/// </summary>
public class KakaoInviteFriendList : Observer<observer_UpdateKakaoInviteFriendList >
{

    public List<KakaoFriendInfo> m_list = new List<KakaoFriendInfo>();

    public void DelInfo(long id)
    {
        for (int i = 0; i < m_list.Count; i++)
        {
            if (id == m_list[i].m_lKakaoID)
            {
                m_list.RemoveAt(i);
                break;
            }
        }
    }

    protected override void Notify(observer_UpdateKakaoInviteFriendList obj)
    {
        obj.Invoke(this);
    }
}


public class GameFriendList
{
    
    public List<GameFriendInfo> m_list = new List<GameFriendInfo>();

    public void DelInfo(long userID)
    {
        for (int i = 0; i < m_list.Count; i++)
        {
            if (userID == m_list[i].m_lUserID)
            {
                m_list.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Contains, ContainsWithInfo and Find all scan by m_lUserID. The last two return the same
    /// entry, or null.
    /// </summary>
    public bool Contains(long userID)
    {
        for (int i = 0; i < m_list.Count; i++)
        {
            if (userID == m_list[i].m_lUserID)
            {
                return true;
            }
        }
        return false;
    }

    public GameFriendInfo ContainsWithInfo(long userID)
    {
        for (int i = 0; i < m_list.Count; i++)
        {
            if (userID == m_list[i].m_lUserID)
            {
                return m_list[i];
            }
        }
        return null ;
    }

    public GameFriendInfo Find(long userID)
    {
        for (int i = 0; i < m_list.Count; i++)
        {
            if (userID == m_list[i].m_lUserID)
            {
                return m_list[i];
            }
        }

        return null;
    }
}


public class FindFriendInfo
{
    public long m_lUserID;
    public string m_sName;
}

// 보상정보
public class RewardInfo
{
    public int m_nType;
    public int m_nValue;
}



// 옵션 정보
public class OptionInfo
{

    public int m_nBGM;
    public int m_nSound;
    public int m_nHudPos;
    public int m_nControl;
}
