// 프레임 단위 갱신 값 : GameManager.FRAMETIME_STEP과 같은 값 (CommonDef는 네임스페이스라 따로 둔다)
public static class _CommonDef
{
	public const float DELTA_UPDATE = GameManager.FRAMETIME_STEP;
}
