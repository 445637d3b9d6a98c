/*
 * Sort button that, when clicked, asks the linked card list to sort by level or by grade,
 * depending on its configured type.
 */
using UnityEngine;

public class MemoryCardPanelSortBtn : MonoBehaviour 
{
	public enum EType
	{
		eT_Level	= 1,
		eT_Grade 	= 2,
	}
	
	public MemoryCardPanelList 	m_cardList;
	public EType               m_eType           = EType.eT_Level;
	
	void	OnClick()
	{
		switch(m_eType)
		{
		case EType.eT_Level		: 
			m_cardList.SortLevel ();
			break;
		case EType.eT_Grade		: 
			m_cardList.SortGrade ();
			break;
		}
	}
}
