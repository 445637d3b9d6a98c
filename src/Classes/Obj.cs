/// <summary>
/// 配置するオブジェクト : ステージファイルの1つのレーン (SendMessage "RecvInit")
/// </summary>
public struct Obj
{
	public int		nType;			// ObjectInfo 番号
	public float	fY;				// 高さ
	public float	fNum;			// レベル / 数
	public int		nPos;			// レーン (1 = 真ん中)
	public int		nDis;			// 距離
	public bool		bSummon;		// 召喚された敵
}
