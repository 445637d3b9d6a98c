// 방송 정보 (CG_BROADCASTING)
public class BroadcastInfo
{
	public enum EType
	{
		/// <summary>
		/// Numbering starts at 1, so a zero m_nType matches no EType.
		/// </summary>
		eT_Reward = 1,				// 보상으로 카드 획득
		eT_Combine,					// 합성으로 카드 획득
		eT_Ticket,					// 뽑기권으로 카드 획득
	}

	public int m_nType;				// EType
	public int m_nMemoryCardType;
	public string m_sNickName;
}
