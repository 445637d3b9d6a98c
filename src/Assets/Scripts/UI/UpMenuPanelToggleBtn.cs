/*
 * Opens and closes a slide menu on click, and closes it by itself after a countdown. The menu
 * starts open with a 4-second timer. Update counts m_fDisplayTime down and calls OnClick at zero
 * to close it. Reopening the menu, OnClickMenuButton and OnOpenMenu each reset the timer to 2.5
 * seconds.
 */
using UnityEngine;

/// <summary>
/// Message
/// UISlideMenu 
/// </summary>

public class UpMenuPanelToggleBtn : MonoBehaviour {
	//オープン状態で表示される時間
	private const float fFirstDisplayTime = 4f;
	private const float fNormalDisplayTime = 2.5f;

	public UIPlayTween m_SlideMenu;	//メニューのスロットアニメーター
	public float m_fDisplayTime;	//開いてる時に勝手た閉じるまでの時間
	bool m_bEnabled;	//今はオープン中ですか？

	void Start () {
		m_fDisplayTime = fFirstDisplayTime;
		m_bEnabled = true;  //初期状態スロットメニューが開く
	}

	void OnClick()
	{
		// Plays toward the opposite of the current state, so m_bEnabled has to match what the menu
		// shows.
		m_SlideMenu.Play(!m_bEnabled);  //オープン状態であれば休止状態にする　逆も然り　何も転送されないアニメーションを繰り返す
		//開いてる時に勝手た閉じるまでの時間
		if (m_bEnabled)
		{
			// Zero halts Update's countdown while the menu is closed.
			m_fDisplayTime = 0;
			m_bEnabled = false;
		}
		else
		{
			m_fDisplayTime = fNormalDisplayTime;
			m_bEnabled = true;
		}
	}
	
	void OnAnimationEnd()
	{
	}

	void Update()
	{
		if (m_fDisplayTime > 0)
		{
			m_fDisplayTime -= Time.deltaTime;  //勝手に閉じるまでの時間をカウントダウン
			if (m_fDisplayTime <= 0)
			{
				m_fDisplayTime = 0;
				OnClick();
			}
		}
	}
	
	void OnClickMenuButton () {
		m_fDisplayTime = fNormalDisplayTime;    //オブジェクトを押したので2.5秒と設定	ショップは閉じなくて角張りボタンの処理　押してる時間リセット
	}

	void OnOpenMenu () {
		OnClickMenuButton ();  //表示時間がリセットされる
		if(!m_bEnabled)  
		{
			OnClick();
		}
	}
}
