/*
 * Builds a fixed list of nine labeled rows once in Awake and refills their value text from
 * GlobalObj.myInfo each time the panel is enabled. Rows are matched only by position: OnEnable
 * reads them back with GetInfo(index++) in the same order Awake added them, so adding, removing or
 * reordering a row in one method needs the same change in the other. Four rows, the cell and coin
 * counts, carry an icon, and the rest pass null so their icon is hidden. OnClick_Close hides the
 * panel through the panel manager.
 */
using UnityEngine;

public class MyInfoPanel : Panel
{
	protected override void Awake()
	{
		base.Awake();

		// The list control must be initialized with this object and the m_infoList grid before any
		// AddItem call.
		m_listInfo.Init(this.gameObject, m_infoList);

		GameObject _obj = null;
		_obj = (GameObject)Instantiate(m_itemPfbObj);
		// Row 0, the nickname. A null icon name makes MyInfoPanelItem hide its icon sprite.
		_obj.GetComponent<MyInfoPanelItem>().Init(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_NICKNAME"), null);
		m_listInfo.AddItem(_obj);

		_obj = (GameObject)Instantiate(m_itemPfbObj);
		_obj.GetComponent<MyInfoPanelItem>().Init(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_CLEARMISSION"), null);
		m_listInfo.AddItem(_obj);

		_obj = (GameObject)Instantiate(m_itemPfbObj);
		_obj.GetComponent<MyInfoPanelItem>().Init(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_STAR"), null);
		m_listInfo.AddItem(_obj);

		_obj = (GameObject)Instantiate(m_itemPfbObj);
		_obj.GetComponent<MyInfoPanelItem>().Init(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_PLAYCOUNT"), null);
		m_listInfo.AddItem(_obj);

		_obj = (GameObject)Instantiate(m_itemPfbObj);
		_obj.GetComponent<MyInfoPanelItem>().Init(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_PLAYTIME"), null);
		m_listInfo.AddItem(_obj);

		_obj = (GameObject)Instantiate(m_itemPfbObj);
		// Rows 5 to 8 pass an icon sprite name, which also moves the row's value label right to
		// make room for it.
		_obj.GetComponent<MyInfoPanelItem>().Init(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_LCELLACQ"), "Icon03_64");
		m_listInfo.AddItem(_obj);

		_obj = (GameObject)Instantiate(m_itemPfbObj);
		_obj.GetComponent<MyInfoPanelItem>().Init(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_LCELLUSE"), "Icon03_64");
		m_listInfo.AddItem(_obj);

		_obj = (GameObject)Instantiate(m_itemPfbObj);
		_obj.GetComponent<MyInfoPanelItem>().Init(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_RCOINACQ"), "Icon04_64");
		m_listInfo.AddItem(_obj);

		_obj = (GameObject)Instantiate(m_itemPfbObj);
		_obj.GetComponent<MyInfoPanelItem>().Init(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_RCOINUSE"), "Icon04_64");
		m_listInfo.AddItem(_obj);

		// Lays out all nine rows at once, after the last one is added.
		m_listInfo.Reposition();
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		// Each enable shows the profile sprite and hides the profile texture.
		m_profileTex.gameObject.SetActive(false);
		m_profileSpr.gameObject.SetActive(true);

		// index walks the rows in the order Awake added them. Each localized _VALUE string is used
		// as a format string whose placeholder is filled with the stat.
		int index = 0;
		GameObject obj = null;
		obj = m_listInfo.GetInfo(index++);
		obj.GetComponent<MyInfoPanelItem>().SetValue(string.Format(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_NICKNAME_VALUE"),GlobalObj.myInfo.sName));

		obj = m_listInfo.GetInfo(index++);
		// The cleared-mission number is turned into text by the script manager before formatting.
		obj.GetComponent<MyInfoPanelItem>().SetValue(string.Format(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_CLEARMISSION_VALUE"),GlobalObj.scriptMng.GetMissionToString(GlobalObj.myInfo.nClearMission)));

		obj = m_listInfo.GetInfo(index++);
		obj.GetComponent<MyInfoPanelItem>().SetValue(string.Format(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_STAR_VALUE"), GlobalObj.myInfo.nStar));

		obj = m_listInfo.GetInfo(index++);
		obj.GetComponent<MyInfoPanelItem>().SetValue(string.Format(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_PLAYCOUNT_VALUE"), GlobalObj.myInfo.nPlayCnt));

		obj = m_listInfo.GetInfo(index++);
		// Play time goes through GlobalObj.GetTimeStringPlayTime, while the count rows below
		// format their raw numbers.
		obj.GetComponent<MyInfoPanelItem>().SetValue(string.Format(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_PLAYTIME_VALUE"), GlobalObj.GetTimeStringPlayTime(GlobalObj.myInfo.m_record.nPlayTime)));

		obj = m_listInfo.GetInfo(index++);
		obj.GetComponent<MyInfoPanelItem>().SetValue(string.Format(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_LCELLACQ_VALUE"),GlobalObj.myInfo.m_record.nLCellAcq));

		obj = m_listInfo.GetInfo(index++);
		obj.GetComponent<MyInfoPanelItem>().SetValue(string.Format(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_LCELLUSE_VALUE"),GlobalObj.myInfo.m_record.nLCellUse));

		obj = m_listInfo.GetInfo(index++);
		obj.GetComponent<MyInfoPanelItem>().SetValue(string.Format(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_RCOINACQ_VALUE"),GlobalObj.myInfo.m_record.nRCoinAcq));

		obj = m_listInfo.GetInfo(index++);
		obj.GetComponent<MyInfoPanelItem>().SetValue(string.Format(GlobalObj.GetLocalizeString("#UI_MYINFOPANEL_RCOINUSE_VALUE"),GlobalObj.myInfo.m_record.nRCoinUse));
		

	}

	void OnClick_Close()
	{
		GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_MyInfo);
	}

	[SerializeField] UITexture	m_profileTex;
	[SerializeField] UISprite	m_profileSpr;

	[SerializeField] GameObject m_infoList;
	[SerializeField] GameObject m_itemPfbObj;

	/// <summary>
	/// Not serialized. It is created with the component and filled in Awake.
	/// </summary>
	XF_ListControl m_listInfo = new XF_ListControl();


}
