/*
 * Selectable instant-item card. Init fills the name, description, price and icon from a script
 * record. Each click flips the selection mark and adds or removes the item's m_nID in the shared
 * uiShareInfo.m_listInstantItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReadyPanelItem : MonoBehaviour
{
    public GameObject       m_selectedSprObj;

    public UILabel			m_nameLbl;
    public UILabel			m_descLbl;
    public UILabel			m_priceLbl;

    public UISprite         m_itemSpr;

    private bool			m_bSelected = false;
	private ScriptInstantItemInfo m_scriptInfo;


    void Start()
    {
        m_selectedSprObj.SetActive(m_bSelected);
    }

    void OnClick()
    {
        m_bSelected = !m_bSelected;
        m_selectedSprObj.SetActive(m_bSelected);

        if (m_bSelected)
        {
            // The Contains checks keep each id in the shared list at most once.
            if (!GlobalObj.uiShareInfo.m_listInstantItem.Contains(m_scriptInfo.m_nID))
                GlobalObj.uiShareInfo.m_listInstantItem.Add(m_scriptInfo.m_nID);
        }
        else
        {
            if (GlobalObj.uiShareInfo.m_listInstantItem.Contains(m_scriptInfo.m_nID))
                GlobalObj.uiShareInfo.m_listInstantItem.Remove(m_scriptInfo.m_nID);
        }
    }

    public void Init(ScriptInstantItemInfo scriptInfo)
    {
        m_scriptInfo = scriptInfo;

        m_nameLbl.text = m_scriptInfo.m_sName;
        m_descLbl.text = m_scriptInfo.m_sDesc;
        // Format 0# pads to two digits: 5 shows as 05, and 123 stays 123.
        m_priceLbl.text = m_scriptInfo.m_nPrice.ToString("0#");

        m_itemSpr.spriteName = m_scriptInfo.m_sSprName;
    }
}
