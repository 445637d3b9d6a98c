// Navigation Init Info : sent with SendMessage("RecvInit") to EnemyNavigation / BulletNavigation
public struct NaviInit
{
	public int		nTrack;			// Track Index
	public bool		bDir;			// true = along the track (PrePos -> NextPos)
}
