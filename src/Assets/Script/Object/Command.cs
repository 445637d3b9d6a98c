// 実行中のスクリプトコマンド (ScriptManager.m_eCommand)
public enum Command
{
	NONE_COMMAND = 0,
	SAY_COMMAND,
};
