/*
 * Shows one of the player's currencies, chosen by m_eType, and refreshes it whenever
 * GlobalObj.myInfo notifies its registered objects with a UserInfo.
 */
using UnityEngine;

public class MainFramePanelMoneyLbl : MonoBehaviour
{
    public UILabel m_valueLbl;
    public EType m_eType = EType.eT_LCell;
    private int m_nValue = 0;

    public enum EType
    {
        eT_LCell = 1,
        eT_RCoin,
        eT_ECan,
        eT_Heart,
    }
    #region method

    void Awake()
    {
        GlobalObj.myInfo.AddNotifyObj(UpdateUserInfo);
    }

    private void UpdateUserInfo(UserInfo info)
    {
        switch (m_eType)
        {
            case EType.eT_LCell:
                {
                    m_nValue = info.nLCell;
                    // The "#0" format always shows at least one digit, so 0 shows as "0".
                    m_valueLbl.text = m_nValue.ToString("#0");
                }
                break;

            case EType.eT_RCoin:
                {
                    m_nValue = info.nRCoin;
                    m_valueLbl.text = m_nValue.ToString("#0");
                }
                break;
            case EType.eT_ECan:
                {
                    m_nValue = info.nECan;
                    m_valueLbl.text = m_nValue.ToString("#0");
                }
                break;
            case EType.eT_Heart:
                {
                    m_nValue = info.nHeart;
                    // Hearts also show a fixed maximum, so a value of 37 becomes "37/1000".
                    m_valueLbl.text = m_nValue.ToString("#0") + "/" + 1000.ToString();
                }
                break;
        }
    }
    #endregion method
}
