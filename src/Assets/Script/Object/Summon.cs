// 召喚する敵 : SHOW コマンドが SendMessageUpwards("RecvSummon") で渡す (Character, Enemy)
public struct Summon
{
	public int		nObj;			// ObjectInfo 番号
	public float	fNum;			// レベル
}
