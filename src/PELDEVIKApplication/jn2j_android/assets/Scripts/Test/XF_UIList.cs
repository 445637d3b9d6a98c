using UnityEngine;

/// <summary>
/// Doubly linked node; Prev and Next start unlinked.
/// </summary>
public class ListItemBase
{
	public ListItemBase Prev, Next;
	public ListItemBase()
	{
		Prev = Next = null;
	}
};

/// <summary>
/// List 内の各アイテム
/// </summary>
public class XF_UIListItem : ListItemBase
{
	public int Index; 	//アイテムの現在の索引な
	public GameObject Target; 	//UI Object
	
	/// <summary>
	/// 構築リセット
	/// </summary>
	public XF_UIListItem()
	{
		// -1 marks an item not yet placed in a list.
		Index = -1;
		Target = null;
	}
	
	/// <summary>
	/// 設定されたインデックスのオブジェクト行は、リスト内のラインオブジェクト
	/// </summary>
	public void SetIndex(int index)
	{ 
		if(Index != index )  
		{
			Index = index;		//地質冊子索引ロック
		}
	}
}
