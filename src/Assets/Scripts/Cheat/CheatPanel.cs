/*
 * Fills a list with debug-command entries at start. Each entry is spawned from the prefab, given
 * its command, and added to the list, which is laid out once at the end.
 */
using UnityEngine;

public class CheatPanel : MonoBehaviour 
{
	public GameObject m_CheatItemPfb;
	public GameObject m_ListObj;
	public GameObject m_GridObj;

	private XF_ListControl m_listCtrl = new XF_ListControl();


	void Start()
	{
		m_listCtrl.Init(m_ListObj, m_GridObj);

		GameObject newItem = null;

        newItem = (GameObject)GameObject.Instantiate(m_CheatItemPfb);
        newItem.GetComponent< CheatPanelItem >().SetCmd("upgradecard");
        m_listCtrl.AddItem(newItem);

        m_listCtrl.Reposition();
	}
}
