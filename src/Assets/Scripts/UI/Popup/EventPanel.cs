/*
 * Shows totals of event-quest rewards when the panel is enabled and builds a coupon URL carrying
 * the player's ID and name, each encrypted and escaped. OnEnable fills three labels from the sums;
 * the coupon button opens the URL that MakeCouponStr builds through Encrypt.
 */
using System.Text;
using System.Security.Cryptography;
using System;

using UnityEngine;

public class EventPanel : Panel 
{
	public UILabel[]	m_descLbl;
	
	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
	}

	protected override void OnEnable()
	{
		base.OnEnable ();

		int iCoin = 0;
		int iClipboard = 0;
		int iLevel = 0;

		RewardInfo rewardInfo = null;
		// Only quests of type 1 count, and only their first reward entry is read, so each such
		// quest needs at least one reward; other reward types are ignored.
		for( int i = 0; i < GlobalObj.eventQuestInfoList.m_list.Count; ++i )
		{
			if( 1 != GlobalObj.eventQuestInfoList.m_list[i].m_nType )
				continue;

			rewardInfo = GlobalObj.eventQuestInfoList.m_list[i].m_rewardInfo[0];
			if( 8 == rewardInfo.m_nType )
			{	// Coin
				iCoin += rewardInfo.m_nValue;
			}
			else if( 9 == rewardInfo.m_nType )
			{	// Clipboard
				iClipboard += rewardInfo.m_nValue;
			}
			else if( 10 == rewardInfo.m_nType )
			{	// Level
				iLevel += rewardInfo.m_nValue;
			}
		}

		// A zero total blanks the label rather than showing a zero bonus.
		if( 0 != iCoin )
		{
			m_descLbl[0].text = string.Format( GlobalObj.GetLocalizeString("#UI_EVENTPANEL_MSG_RCOIN_UP"), iCoin );
		}
		else
		{
			m_descLbl[0].text = string.Empty;
		}

		if( 0 != iClipboard )
		{
			m_descLbl[1].text = string.Format( GlobalObj.GetLocalizeString("#UI_EVENTPANEL_MSG_MEMORYCARD_UP"), iClipboard );
		}
		else
		{
			m_descLbl[1].text = string.Empty;
		}

		if( 0 != iLevel )
		{
			m_descLbl[2].text = string.Format( GlobalObj.GetLocalizeString("#UI_EVENTPANEL_MSG_EXP_UP"), iLevel );
		}
		else
		{
			m_descLbl[2].text = string.Empty;
		}

		m_descLbl[3].enabled = false;
		m_descLbl[4].enabled = false;
		m_descLbl[5].enabled = false;
	}
	
	void OnClick_Close()
	{
		GlobalObj.panelMng.Hide( CommonDef.EPanelID.ePID_Event );
	}

	void OnClick_CouponBtn()
	{
		byte[] bytes = Encoding.UTF8.GetBytes( MakeCouponStr() );
		Application.OpenURL (Encoding.UTF8.GetString(bytes));
	}

	string MakeCouponStr()
	{
		// The ID is formatted with '#0' so it carries no separators; Base64 output can contain
		// '+', '/' and '=', which EscapeDataString percent-encodes so they survive as query
		// values.
		return MobileDef.sCouponUrl + "id=" + Uri.EscapeDataString(Encrypt(GlobalObj.myInfo.lUserID.ToString("#0")))
			 + "&name=" + Uri.EscapeDataString(Encrypt(GlobalObj.myInfo.sName));
	}
	
	public string Encrypt(string toEncrypt)
	{
		string key = "REPLACE_WITH_32_CHAR_SECRET_KEY!";
		
		byte[] keyArray = Encoding.UTF8.GetBytes(key);
		
		byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);
		
		// The key string's UTF-8 bytes are the cipher key, so their length must be a valid
		// Rijndael key size (16, 24 or 32 bytes); ECB with PKCS7 pads to whole 16-byte blocks,
		// e.g. a 5-byte name becomes one block and 24 Base64 characters.
		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;
		
		ICryptoTransform cTransform = rDel.CreateEncryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		return Convert.ToBase64String(resultArray, 0, resultArray.Length);
		
	}
}
