// イベントスクリプトの KEY コマンドで待つ入力キー (ScriptManager.m_eKey)
public enum Key
{
	NONE_KEY = 0,
	JUMP_KEY,
	LEFT_KEY,
	RIHGT_KEY,
	ATTACK_KEY,
	ACTION_KEY,
};
