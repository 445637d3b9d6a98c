/*
 * Counts a HUD number label toward the target set by SetTargetScore, and registers itself as the
 * score label or the energy label according to m_gType.
 */
using UnityEngine;

public class GameStatePanelScoreLbl : MonoBehaviour 
{
	public enum EScoreType
	{
		eST_None = 0,
		eST_Score = 1,
		eST_Energy = 2,
	};

	public EScoreType m_gType;
	public UILabel m_scoreLbl;

	float m_fTargetScore;
	float m_fScore;
	float m_fTempScore;
	float m_fAccDeltaTime;
	float m_fSpeed = 1f;

	public void Init()
	{
		SetTargetScore(0);
	}

	void Awake()
	{
		if (m_gType == EScoreType.eST_Score)
		{
			GlobalObj.hud.scoreLbl = this;
			GlobalObj.scoreLbl = this;
		}
		else if (m_gType == EScoreType.eST_Energy)
		{
			GlobalObj.hud.energyCanLbl = this;
		}
	}

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_fScore < m_fTargetScore)
		{
			// With m_fSpeed at 1 the count takes one second; counting from 0 to 200, the label
			// shows 100 after 0.5 seconds. The start value m_fScore stays fixed until the target
			// is reached, so a target changed mid-count keeps the progress already accumulated.
			m_fAccDeltaTime += Time.deltaTime/m_fSpeed;
			m_fTempScore = Mathf.Lerp(m_fScore, m_fTargetScore, m_fAccDeltaTime);

			if (m_fTargetScore <= m_fTempScore)
			{
				m_fScore = m_fTargetScore;
				m_fTempScore = m_fTargetScore;
				
				m_fAccDeltaTime = 0.0f;
			}

			// The #0 format rounds to a whole number and shows 0 rather than an empty string.
			m_scoreLbl.text = m_fTempScore.ToString("#0");
		}
		else if (m_fScore > m_fTargetScore)
		{
			// Counting down mirrors the branch above and ends once the value reaches or passes
			// below the target.
			m_fAccDeltaTime += Time.deltaTime / m_fSpeed;
			m_fTempScore = Mathf.Lerp(m_fScore, m_fTargetScore, m_fAccDeltaTime);

			if (m_fTempScore <= m_fTargetScore)
			{
				m_fScore = m_fTargetScore;
				m_fTempScore = m_fTargetScore;
				
				m_fAccDeltaTime = 0.0f;
			}

			m_scoreLbl.text = m_fTempScore.ToString("#0");
		}
	}

	public void SetTargetScore(float fScore)
	{
		m_fTargetScore = fScore;
	}
}
