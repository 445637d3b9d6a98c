/*
 * Base MonoBehaviour for scroll-list entries, each holding an XF_UIListItem reference.
 */
using UnityEngine;

public class cUIScrollListBase : MonoBehaviour
{
    //アイテム情報
    public XF_UIListItem ListItem;
}
