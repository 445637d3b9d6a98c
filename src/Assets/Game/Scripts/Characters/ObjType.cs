// ObjectInfo의 오브젝트 타입 (ObjInfo.nType).
// 공격 존(AttZone)은 아이템처럼 배치되고 MapManager가 RecvInit을 보낸다 (MapManager는 타입 1~5에만 보냄).
public enum ObjType
{
	ITEM		= GameManager.ITEM_OBJ,
	ATT_ZONE	= GameManager.ITEM_OBJ,
};
