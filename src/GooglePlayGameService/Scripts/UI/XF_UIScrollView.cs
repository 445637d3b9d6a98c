using UnityEngine;

public delegate void XF_UIScrollView_ChangeIndex(XF_UIListItem item, int index);

// 보이는 만큼의 아이템 오브젝트만 만들어 두고, 스크롤 위치에 따라 돌려 쓰는 리스트.
// 아이템이 새 인덱스를 맡을 때마다 ChangeIndex 콜백으로 내용을 채운다.
// 스크롤은 이 오브젝트가 움직인 거리(m_vItemOffset 방향)로 잰다.
public class XF_UIScrollView : MonoBehaviour
{
	public GameObject	m_itemPfb;									// 아이템 프리팹
	public Vector3		m_vItemOffset = new Vector3(0f, -100f, 0f);	// 아이템 한 칸의 간격
	public int			m_nShowCnt = 5;								// 한 화면에 보이는 아이템 수

	private XF_UIListItem m_head = null;		// 아이템들은 Prev/Next 로 이어진다
	private int m_nCount = 0;
	private int m_nPoolCnt = 0;
	private int m_nFirstIndex = -1;
	private Vector3 m_vStartPos;
	private XF_UIScrollView_ChangeIndex m_onChangeIndex = null;

	void Awake()
	{
		m_vStartPos = transform.localPosition;
	}

	public void Init(int count, XF_UIScrollView_ChangeIndex onChangeIndex)
	{
		m_nCount = count;
		m_onChangeIndex = onChangeIndex;

		// 보이는 수 + 1 (걸쳐 보이는 것) 만큼, 전체 수보다 많지 않게
		m_nPoolCnt = Mathf.Min(count, m_nShowCnt + 1);

		XF_UIListItem last = null;
		XF_UIListItem item = m_head;
		for (int i = 0; i < m_nPoolCnt; ++i)
		{
			if (null == item)
			{
				item = new XF_UIListItem();
				item.Target = (GameObject)Instantiate(m_itemPfb);
				item.Target.transform.parent = transform;
				item.Target.transform.localScale = Vector3.one;
				item.Prev = last;
				if (null == last)	m_head = item;
				else				last.Next = item;
			}
			item.SetIndex(-1);
			last = item;
			item = (XF_UIListItem)item.Next;
		}

		// 남는 아이템은 없앤다
		while (null != item)
		{
			Destroy(item.Target);
			item = (XF_UIListItem)item.Next;
		}
		if (null == last)	m_head = null;
		else				last.Next = null;

		m_nFirstIndex = -1;
		Refresh();
	}

	void LateUpdate()
	{
		if (null != m_head && GetFirstIndex() != m_nFirstIndex)
		{
			Refresh();
		}
	}

	int GetFirstIndex()
	{
		float fScroll = Vector3.Dot(m_vStartPos - transform.localPosition, m_vItemOffset) / m_vItemOffset.sqrMagnitude;
		return Mathf.Clamp(Mathf.FloorToInt(fScroll), 0, m_nCount - m_nPoolCnt);
	}

	// [first, first + 아이템 수) 밖의 인덱스를 가진 아이템에게 비어 있는 인덱스를 맡긴다
	void Refresh()
	{
		m_nFirstIndex = GetFirstIndex();

		for (int index = m_nFirstIndex; index < m_nFirstIndex + m_nPoolCnt; ++index)
		{
			if (null != Find(index))
			{
				continue;
			}

			for (XF_UIListItem item = m_head; null != item; item = (XF_UIListItem)item.Next)
			{
				if (item.Index < m_nFirstIndex || m_nFirstIndex + m_nPoolCnt <= item.Index)
				{
					item.SetIndex(index);
					item.Target.transform.localPosition = m_vItemOffset * index;
					m_onChangeIndex(item, index);
					break;
				}
			}
		}
	}

	XF_UIListItem Find(int index)
	{
		for (XF_UIListItem item = m_head; null != item; item = (XF_UIListItem)item.Next)
		{
			if (index == item.Index)
			{
				return item;
			}
		}
		return null;
	}
}
