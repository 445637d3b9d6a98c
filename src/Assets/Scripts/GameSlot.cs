// 메모리 카드 슬롯 (GameStartInfo.lMemoryCardSlot : 0 내 카드, 1 파트너 카드, 2 친구 카드)
public enum GameSlot
{
	FRIEND = 2,
};
