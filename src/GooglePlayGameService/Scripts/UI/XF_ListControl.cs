/*
 * Keeps a list of item GameObjects parented under a grid object inside a list object. Init sets
 * both objects and must run before any item is added. m_listItems holds every item in order, while
 * m_listShowItems and m_listHideItems split the items into visible and hidden ones. Layout refresh
 * goes through SendMessage, so the grid and list objects only need components with Reposition and
 * ResetPosition methods. Sorting and refreshing rebuild the order by detaching all items and
 * adding them back.
 */
using UnityEngine;
using System.Collections.Generic;

public class XF_ListControl
{
	public List<GameObject> m_listItems = new List<GameObject>();
	public List<GameObject> m_listShowItems = new List<GameObject>();
	public List<GameObject> m_listHideItems = new List<GameObject>();

    private GameObject m_ListObj;
	private GameObject m_GridObj;
	
	public void Init(GameObject listObj, GameObject gridObj)
	{
		m_ListObj = listObj;
		m_GridObj = gridObj;
	}
	
	public void AddItem(GameObject itemObj)
	{
		// Setting the parent places the item last under the grid. Position, scale and rotation are
		// then reset so that only the grid lays it out.
		itemObj.transform.parent = m_GridObj.transform;
		itemObj.transform.LookAt(m_GridObj.transform);
		itemObj.transform.localPosition = Vector3.zero;
		itemObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		itemObj.transform.localEulerAngles = Vector3.zero;
		
		m_listItems.Add(itemObj);
		// Every added item starts visible, including one re-added during a refresh or sort.
		m_listShowItems.Add(itemObj);
	}
	
	public void DelItem(GameObject itemObj)
	{
		for (int count = 0; count < m_listItems.Count; count++ )
		{
			if(itemObj == m_listItems[count])
			{
				m_listShowItems.Remove(itemObj);
				m_listHideItems.Remove(itemObj);
				
				// Detached first because Destroy only takes effect at the end of the frame; this
				// way Reposition no longer counts the item.
				m_listItems[count].gameObject.transform.parent = null;
				GameObject.Destroy(m_listItems[count]);
				
				m_listItems.RemoveAt(count);
				
				Reposition();
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Swaps two entries in the master list, and in the visible list only when both are visible.
	/// With items [A,B,C] and visible [A,C], SwitchItem(0,2) gives [C,B,A] and visible [C,A].
	/// Transforms and layout are not touched.
	/// </summary>
	public void SwitchItem(int indexA, int indexB)
	{
		GameObject tempItem = m_listItems[indexA];
		m_listItems[indexA] = m_listItems[indexB];
		m_listItems[indexB] = tempItem;
		
		int showA = m_listShowItems.IndexOf(tempItem);
		int showB = m_listShowItems.IndexOf(m_listItems[indexA]);
		if (showA >= 0 && showB >= 0)
		{
			m_listShowItems[showA] = m_listItems[indexA];
			m_listShowItems[showB] = tempItem;
		}
	}
	
	public void ForcedRefresh()
	{
        // |backList| : temp clone, |listItems| : current list
        // clear current all item, and clear show-item list

        // tempList |listItems|
        List<GameObject> backList = new List<GameObject>();
		backList.InsertRange(0, m_listItems);
		
		m_listItems.Clear();
		m_listShowItems.Clear();
		
        // tempList | a.transform.parent = null
		for(int count=0; count<backList.Count; ++count)
		{
            // Detaching every item first makes AddItem re-append each child in list order.
            backList[count].transform.parent = null;
		}
		
		while(0 != backList.Count)
		{
			GameObject tempItem = backList[0];
			backList.Remove(tempItem);
			AddItem(tempItem);
		}
		
		// AddItem made hidden items visible again, so they are taken back out here.
		for(int count=0; count<m_listHideItems.Count; ++count)
		{
			if(m_listShowItems.Contains(m_listHideItems[count]))
			{
				m_listShowItems.Remove(m_listHideItems[count]);
			}
		}
		
		RecalulateLayout();
    }
	
	public void RemoveAll()
	{
        // generate to |Destroy| object
		for(int count=0; count<m_listItems.Count; ++count)
		{
			m_listItems[count].gameObject.transform.parent = null;
			GameObject.Destroy(m_listItems[count]);
		}
		
        // clear all list
		m_listItems.Clear();
		m_listShowItems.Clear();
		m_listHideItems.Clear();
	}
	
	/// <summary>
	/// The setter ignores its value.
	/// </summary>
	public int Count
	{
        // get m_listItems count
		get{ return m_listItems.Count; }
		set{}
	}
	
	public GameObject GetInfo(int index)
	{
		return m_listItems[index];
	}


	/// <summary>
	/// With DontRequireReceiver, SendMessage does nothing when no component answers.
	/// </summary>
	public void Reposition()
	{
        // invoke |UIGrid.Reposition()|
        m_GridObj.SendMessage("Reposition", SendMessageOptions.DontRequireReceiver);
	}
	
	public void ResetPosition()
	{
        // invoke |UIScrollView.ResetPosition()|
        m_ListObj.SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Keeps the first index items in place and selection-sorts the rest. Each pass picks the item
	/// that wins when compareFunction(best, other) returns exactly 1. For values 5,2,8 and a
	/// compare that returns 1 when the first is larger, the result is 2,5,8. An index above Count
	/// throws, and layout is not refreshed.
	/// </summary>
	public void Sort(int index, sort_Compare compareFunction)
	{
		List<GameObject> backList = new List<GameObject>();
		GameObject bestItem = null;
		GameObject tempItem = null;
		int result = 0;
		
        // init, temp list
		backList.InsertRange(0, m_listItems);
		m_listItems.Clear();
		m_listShowItems.Clear();
		
		for(int count=0; count<backList.Count; ++count)
		{
			backList[count].transform.parent = null;
		}
		
		for(int count=0; count<index; ++count)
		{
			AddItem(backList[0]);
			backList.RemoveAt(0);
		}
		 
		while(0 != backList.Count)
		{
			bestItem = backList[0];
			
			for(int count=1; count<backList.Count; ++count)
			{
				tempItem = backList[count];
				
				result = compareFunction(bestItem, tempItem);
				
				if(1 == result)
				{
					bestItem = tempItem;
				}
			}
			
			backList.Remove(bestItem);
			
			AddItem(bestItem);
		}
		
		for(int count=0; count<m_listHideItems.Count; ++count)
		{
			if(m_listShowItems.Contains(m_listHideItems[count]))
			{
				m_listShowItems.Remove(m_listHideItems[count]);
			}
		}
	}
	
	/// <summary>
	/// Grid positions are recalculated before ResetPosition is sent to the list object.
	/// </summary>
	public void RecalulateLayout()
	{
        Reposition();
        ResetPosition();
	}
	
	/// <summary>
	/// Does nothing unless the item is hidden. A shown item rejoins at the end of the visible list,
	/// so that list can differ from the master order until ForcedRefresh.
	/// </summary>
	public void Show(GameObject itemObj)
	{
		for(int count=0; count<m_listHideItems.Count; ++count)
		{
			if(itemObj == m_listHideItems[count])
			{
				m_listShowItems.Add(itemObj);
				itemObj.SetActive(true);
				m_listHideItems.RemoveAt(count);
				break;
			}
		}
	}
	
	public void Hide(GameObject itemObj)
	{
		for(int count=0; count<m_listShowItems.Count; ++count)
		{
			if(itemObj == m_listShowItems[count])
			{
				m_listHideItems.Add(itemObj);
				itemObj.SetActive(false);
				m_listShowItems.RemoveAt(count);
				break;
			}
		}
	}
	
	/// <summary>
	/// Hidden items are appended to the visible list in the order they were hidden.
	/// </summary>
	public void ShowAll()
	{
		for(int count=0; count<m_listHideItems.Count; ++count)
		{
			m_listShowItems.Add(m_listHideItems[count]);
			m_listHideItems[count].SetActive(true);
		}
		m_listHideItems.Clear();
	}
	
	public void HideAll()
	{
		for(int count=0; count<m_listShowItems.Count; ++count)
		{
			m_listHideItems.Add(m_listShowItems[count]);
			m_listShowItems[count].SetActive(false);
		}
		m_listShowItems.Clear();
	}
}
