/*
 * Holds the results of one play session (play count, mission result, score, coins, time, kill and
 * action counts, five sub-mission flags and stage data) and turns them to and from a 17-field
 * comma-separated string. Most int values are kept only in the form GoToHell.Encrypt returns and
 * are read back through GoToHell.Decrypt in their properties, so the m_n fields should be reached
 * only through those properties. m_nStageType and m_bMissionResult are stored plain. The
 * constructor calls Reset, so the field initializers are overwritten at once, and GetSaveString
 * and SetSaveString must keep the same field order.
 */
using UnityEngine;

// 암호화 복호화를 GoToHell 가 담당한다.

// 이녀석은 인게임에서 얻은 정보를 야금야금 가지고 있는다 (미션클리어 정보라던가

public class GameEndInfo
{
    private int m_nPlayCnt;         //동작한 횟수
    
    private int m_nMaxHP;           //최대 HP
    private int m_nLastHP;          //마지막 HP
    private int m_nEnemyKillCnt;    //죽인 에너미 횟수  
    private int m_nBossKillCnt;     //보스킬 횟수 
    
    private int m_nObstacleCnt;     //장애물 부딪힘 횟수
    private int m_nJumpCnt;         //점프 횟수
    
    private int m_nAttrActionCnt;   //속성 행동 횟수
    private int m_nSkillCnt;        // 스킬사용횟수
     

    /// <summary>
    /// These initializers are raw stored values that do not pass through Encrypt. Reset, called
    /// from the constructor, replaces m_bMissionResult, m_nSecond, m_nScore and m_nRCoin before any
    /// read.
    /// </summary>
    private bool m_bMissionResult=true;  //미션결과
    /// <summary>
    /// Bits 0 to 4 hold the five sub-mission results. Reset, SetSaveString, GetSaveString and
    /// logtest use only those indexes.
    /// </summary>
    public BitFlag m_subMissionFlag = new BitFlag(1);
    private int m_nSecond=100;                 //미션소요시간
    private int m_nScore=1000;     //점수
    private int m_nRCoin=10000;         //획득현금
    /// <summary>
    /// Kept unencrypted, unlike the neighbouring ints. nStageType reads and writes it directly.
    /// </summary>
    private int m_nStageType;
    private int m_nClearStageCnt;
    private int m_nMission;
    public   GameEndInfo()
    {
        Reset();
    }



    /// <summary>
    /// Zeroes the session values through the encrypting setters and clears sub-mission bits 0 to 4.
    /// nMaxHP, nStageType and nClearStageCnt are not touched. On a new object their raw field stays
    /// 0, so nMaxHP and nClearStageCnt return whatever GoToHell.Decrypt gives for a raw 0.
    /// </summary>
    public void  Reset()
    {
        nPlayCnt = 0;
        bMissionResult = false;
        nSecond = 0;
        nScore = 0;
        nRCoin = 0;

        // 서브 미션의 정보를 초기화한다.
          
        m_subMissionFlag.Set(0,false);
        m_subMissionFlag.Set(1, false);
        m_subMissionFlag.Set(2, false);
        m_subMissionFlag.Set(3, false);
        m_subMissionFlag.Set(4, false);

        nEnemyKillCnt = 0;
        nBossKillCnt = 0;
        nAttrActionCnt = 0;
        nSkillCnt = 0;
        nLastHP = 0;
        nObstacleCnt = 0;
        nJumpCnt = 0; 
        nMission = 0;
    }

    /// <summary>
    /// Parses the text GetSaveString writes: it splits on commas, trims each piece and reads
    /// indexes 0 to 16 by position. Fewer than 17 pieces throws IndexOutOfRangeException. A
    /// non-numeric or non-boolean piece throws FormatException from int.Parse or bool.Parse, and
    /// the fields already assigned keep their new values. Extra pieces are ignored. nLastHP,
    /// nMaxHP, nObstacleCnt and nJumpCnt are not part of the format.
    /// </summary>
    public void SetSaveString( string saveInfo )
    {
        string[] temp = saveInfo.Split(','); ;

        nPlayCnt = int.Parse(temp[0].Trim());
        bMissionResult = bool.Parse(temp[1].Trim());
        nScore = int.Parse(temp[2].Trim());
        nRCoin = int.Parse(temp[3].Trim());
        nSecond = int.Parse(temp[4].Trim());

        nEnemyKillCnt = int.Parse(temp[5].Trim());
        nBossKillCnt = int.Parse(temp[6].Trim());
        nAttrActionCnt = int.Parse(temp[7].Trim());
        nSkillCnt = int.Parse(temp[8].Trim());

        // Indexes 9 to 13 map to sub-mission bits 0 to 4. bool.Parse accepts the "True"/"False"
        // text that bool.ToString writes.
        m_subMissionFlag.Set(0, bool.Parse(temp[9].Trim()));
        m_subMissionFlag.Set(1, bool.Parse(temp[10].Trim()));
        m_subMissionFlag.Set(2, bool.Parse(temp[11].Trim()));
        m_subMissionFlag.Set(3, bool.Parse(temp[12].Trim()));
        m_subMissionFlag.Set(4, bool.Parse(temp[13].Trim()));

        nStageType = int.Parse(temp[14].Trim());
        nClearStageCnt = int.Parse(temp[15].Trim());
        nMission = int.Parse(temp[16].Trim());




    }



    /// <summary>
    /// Writes the first fourteen saved fields, separated by spaces, to the Unity console at error
    /// level. Stage type, cleared stage count and mission are left out.
    /// </summary>
    public void logtest()
    {
        Debug.LogError("aaaaaaaaaaaaa"
            +nPlayCnt+ " "
            + bMissionResult+ " "
            + nScore+ " "
            + nRCoin+ " "
            + nSecond+ " "

            + nEnemyKillCnt + " "
            + nBossKillCnt + " "
            + nAttrActionCnt + " "
            + nSkillCnt + " "
            + m_subMissionFlag.Get(0) + " "
            + m_subMissionFlag.Get(1) + " "
            + m_subMissionFlag.Get(2) + " "
            + m_subMissionFlag.Get(3) + " "
            + m_subMissionFlag.Get(4)
            );
    }


    /// <summary>
    /// Builds the 17-field record in the order SetSaveString reads it: play count, result, score,
    /// coins, seconds, four counts, five flags, stage type, cleared stage count, mission. The "#0"
    /// format prints at least one digit, so 0 becomes "0". For example, play count 3, a won mission
    /// and score 1500 give a string that starts "3,True,1500,".
    /// </summary>
    public string GetSaveString()
    {
        string temp = nPlayCnt.ToString("#0") + ","
            + bMissionResult.ToString() + ","
            + nScore.ToString("#0") + ","
            + nRCoin.ToString("#0") + ","
            + nSecond.ToString("#0") + ","

            + nEnemyKillCnt.ToString("#0") + ","
            + nBossKillCnt.ToString("#0") + ","
            + nAttrActionCnt.ToString("#0") + ","
            + nSkillCnt.ToString("#0") + ","
            + m_subMissionFlag.Get(0).ToString() + ","
            + m_subMissionFlag.Get(1).ToString() + ","
            + m_subMissionFlag.Get(2).ToString() + ","
            + m_subMissionFlag.Get(3).ToString() + ","
            + m_subMissionFlag.Get(4).ToString() + ","
            + nStageType.ToString("#0") + ","
            + nClearStageCnt.ToString("#0") +","
            + nMission.ToString("#0");

 

        return temp;
    }


    

    /// <summary>
    /// Like most int properties below, stores GoToHell.Encrypt(value) and returns GoToHell.Decrypt
    /// of the stored field, so callers only ever see the decrypted number.
    /// </summary>
    public int  nPlayCnt
    {
        get { return  GoToHell.Decrypt( m_nPlayCnt );}
        set {  m_nPlayCnt = GoToHell.Encrypt(value );}
    }

    public bool  bMissionResult
    {
        get { return m_bMissionResult; }
        set {  m_bMissionResult = value ;}
    }

    public int nSecond
    {
        get { return GoToHell.Decrypt(m_nSecond); }
        set {m_nSecond = GoToHell.Encrypt(value );}
    }

    public int nScore
    {
        get{ return GoToHell.Decrypt(m_nScore);}
        set{ m_nScore = GoToHell.Encrypt(value);}
    }

    public int nRCoin
    {
        get { return GoToHell.Decrypt(m_nRCoin);}
        set { m_nRCoin = GoToHell.Encrypt(value); }
    }


    public int nEnemyKillCnt
    {
        get { return GoToHell.Decrypt(m_nEnemyKillCnt); }
        set { m_nEnemyKillCnt = GoToHell.Encrypt(value); }
    }

    public int nBossKillCnt
    {
        get { return GoToHell.Decrypt(m_nBossKillCnt); }
        set { m_nBossKillCnt = GoToHell.Encrypt(value); }
    }
    public int nAttrActionCnt {
        get {return GoToHell.Decrypt( m_nAttrActionCnt ) ; }
        set { m_nAttrActionCnt =  GoToHell.Encrypt( value );}
    }

    public int nSkillCnt {
        get { return GoToHell.Decrypt(m_nSkillCnt); }
        set { m_nSkillCnt = GoToHell.Encrypt(value); }
    }
    


    public int nLastHP {
        get { return GoToHell.Decrypt(m_nLastHP); }
        set { m_nLastHP = GoToHell.Encrypt(value); }
    }

    public int nMaxHP {
        get { return GoToHell.Decrypt(m_nMaxHP); }
        set { m_nMaxHP = GoToHell.Encrypt(value); }
    }
    
    
    public int nObstacleCnt {
        get { return GoToHell.Decrypt(m_nObstacleCnt); }
        set { m_nObstacleCnt = GoToHell.Encrypt(value); }
    }

    
    public int nJumpCnt {
        get { return GoToHell.Decrypt(m_nJumpCnt); }
        set { m_nJumpCnt = GoToHell.Encrypt(value); }
    }

    /// <summary>
    /// Unlike its neighbours, this property neither encrypts nor decrypts.
    /// </summary>
    public int nStageType
    {
        get { return m_nStageType; }
        set { m_nStageType =  value; }
    }




    public int nClearStageCnt
    {
        get { return GoToHell.Decrypt(m_nClearStageCnt); }
        set { m_nClearStageCnt = GoToHell.Encrypt(value); }
    }


    public int nMission
    {
         get { return GoToHell.Decrypt(m_nMission); }
         set { m_nMission = GoToHell.Encrypt(value); }
    }
}
