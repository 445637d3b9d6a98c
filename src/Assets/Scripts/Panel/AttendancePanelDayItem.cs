/*
 * Fills one day slot of the attendance grid. Init sets the day number, the check mark, and an icon
 * and value for each reward pair, and ShowAnimation marks the slot as today's by enabling its
 * highlight sprite. RewardObjectPair groups the icon sprite and value label for one reward.
 */
using UnityEngine;

[System.Serializable]
public class RewardObjectPair
{
	public UISprite	m_rewardIconSpr;
	public UILabel	m_rewardValueLbl;


}

public class AttendancePanelDayItem : MonoBehaviour
{
	[SerializeField]
	private UILabel				m_dayLbl;
	[SerializeField]
	private UISprite			m_selectedSpr;
	[SerializeField]
	private UISprite			m_checkSpr;
	[SerializeField]
	private RewardObjectPair[]	m_rewardObjectPair;


    public void Init(int day, bool check, AttendanceRewardInfo rewardInfo)
    {
		// Every Init clears the highlight, so it stays on only when ShowAnimation is called
		// afterwards.
		m_selectedSpr.enabled = false;

        m_dayLbl.text = day.ToString("#0");
		m_checkSpr.enabled = check;

		// A null reward means the day has no entry in the table, so all reward icons and labels
		// are hidden.
		if(null == rewardInfo)
		{
			for(int i = 0; i < m_rewardObjectPair.Length; ++ i )
            {
				m_rewardObjectPair[i].m_rewardIconSpr.enabled = false;
				m_rewardObjectPair[i].m_rewardValueLbl.enabled = false;
            }

			return;
        }

		for( int i = 0 ; i < m_rewardObjectPair.Length; ++ i )
        {
			m_rewardObjectPair[i].m_rewardIconSpr.enabled = true;
			m_rewardObjectPair[i].m_rewardValueLbl.enabled = true;
        }

		// Reward pair i reads reward entry i, so the reward info must hold at least as many
		// entries as there are pairs.
		for( int i = 0 ; i < m_rewardObjectPair.Length ; ++ i )
        {
			switch((CommonDef.EBuyType)rewardInfo.m_rewardInfo[i].m_nType)
            {
			case CommonDef.EBuyType.eBT_ECan:
				m_rewardObjectPair[i].m_rewardIconSpr.spriteName = "Icon05_64";
				// The ',#0' format adds group separators; for example, 12345 shows as 12,345 under
				// a comma-grouping culture.
				m_rewardObjectPair[i].m_rewardValueLbl.text = rewardInfo.m_rewardInfo[i].m_nValue.ToString(",#0");
                    break;
			case CommonDef.EBuyType.eBT_RCoin:
				m_rewardObjectPair[i].m_rewardIconSpr.spriteName = "Icon04_64";
				m_rewardObjectPair[i].m_rewardValueLbl.text = rewardInfo.m_rewardInfo[i].m_nValue.ToString(",#0");
                    break;
			case CommonDef.EBuyType.eBT_LCell:
				m_rewardObjectPair[i].m_rewardIconSpr.spriteName = "Icon03_64";
				m_rewardObjectPair[i].m_rewardValueLbl.text = rewardInfo.m_rewardInfo[i].m_nValue.ToString(",#0");
                    break;
			case CommonDef.EBuyType.eBT_Heart:
				m_rewardObjectPair[i].m_rewardIconSpr.spriteName = "Icon02_64";
				m_rewardObjectPair[i].m_rewardValueLbl.text = rewardInfo.m_rewardInfo[i].m_nValue.ToString(",#0");
                    break;
			case CommonDef.EBuyType.eBT_MemoryCardRandom:
				case CommonDef.EBuyType.eBT_MemoryCardFixed:
				m_rewardObjectPair[i].m_rewardIconSpr.spriteName = "Icon09";
				// Card rewards show the upper description of the shop item found by value. If no
				// item is found, the label keeps its previous text.
				ScriptShopItemInfo info = GlobalObj.scriptMng.FindShopItem(rewardInfo.m_rewardInfo[i].m_nValue);
				if( info != null)
					m_rewardObjectPair[i].m_rewardValueLbl.text = info.m_sUpDesc;
                break;
			// An unknown reward type hides only this pair.
			default:
				m_rewardObjectPair[i].m_rewardIconSpr.enabled = false;
				m_rewardObjectPair[i].m_rewardValueLbl.enabled = false;
                break;
            }
        }
    }

    public void ShowAnimation()
    {
        m_selectedSpr.enabled = true;
    }
}
