using UnityEngine;

// 스왑 정보 : Player.Swap -> GameManager.SwapPlayer -> SendMessage("RecvSwap")
public struct SwapInfo
{
	public int		nState;
	public float	fTarHori;
	public float	fTotHori;
	public float	fTarSpeed;
	public float	fMoveSpeed;
	public Vector3	vVerSpeed;
}
