/*
 * On enable, refreshes each listed button's visibility; every entry must carry a
 * FriendInfoMenuPanelBtn component.
 */
using UnityEngine;

public class FriendInfoMenuPanel : MonoBehaviour {

	public GameObject[]	m_updateObj;
	
	private void OnEnable()
	{
		for( int i = 0; i < m_updateObj.Length; ++i )
		{
			m_updateObj[i].GetComponent<FriendInfoMenuPanelBtn>().UpdateState();
		}
	}

	private void OnDisable()
	{

	}
}
