/*
 * Implements a base Unity enemy that moves along numbered track lanes, carries timed status buffs,
 * takes damage, drops items and spawns bullets or summoned enemies. RecvInit, usually received by
 * SendMessage right after spawning, loads stats from GameManager.m_sObjInfo scaled by fNum and
 * relies on the arrays that Awake allocates. Start then resets the motion state and copies
 * m_nMaxHP into m_nHP. MoveProc, BuffProc and RenderProc each advance their timers by a fixed 0.02
 * per call and read state shared through m_eCurState, m_nBuff and the motion fields. Damage flows
 * through RecvDamage and RecvDead, and the SetEnemyDead or SetBossDead coroutines end in Destroy.
 */
using UnityEngine;
using System.Collections;
using System.Text;

/// <summary>
/// Selects the branch MoveProc takes: NONE skips movement, TRANSLATE moves the transform directly,
/// TIME follows a timed ballistic arc set up by SetJump, and CONTROLLER moves through the
/// CharacterController with gravity.
/// </summary>
public enum EnemyMove
{
	NONE = 0x00,
	TRANSLATE,
	TIME,
	CONTROLLER,

	MAX,
};

/// <summary>
/// Each value is both a bit position in m_nBuff and an index into m_fBuff, and MAX sizes that
/// array. SetBuff and DelBuff have no WIND case, so for WIND only its bit and timer change.
/// </summary>
public enum EnemyBuff
{
	STOP		= 0x00,
	FREEZE,
	SHOCK,
	WIND,
	FIRE,

	MAX,
};

/// <summary>
/// Virtual members such as SetState, SetAnimationEnabled, RecvInit and RecvDamage are the points a
/// derived enemy can override.
/// </summary>
public class Enemy : MonoBehaviour
{
	// Component
	protected CharacterController	m_Controller;
	/// <summary>
	/// Child transform created in RecvInit only for AI 1, 3 and 4. Its rotation steers the enemy in
	/// TRANSLATE and CONTROLLER motion.
	/// </summary>
	protected Transform				m_Navigation;
	protected Animation				m_Animation;
	/// <summary>
	/// SetState moves the current value into m_ePreState. DelBuff uses that previous state to
	/// re-enable animation after STOP or FREEZE ends.
	/// </summary>
	protected EnemyState			m_eCurState;
	protected EnemyState			m_ePreState;
	protected EnemyMove				m_eMoveType;
	// Effect Object Component
	protected GameObject			m_oIce;
	protected GameObject			m_oFire;
	protected GameObject			m_oStop;
	protected GameObject			m_oShock;
	// Bullet Code Component
	protected GameObject			m_oBullet;

	// Components Position;
	protected Transform				m_tIceParent;
	
	// Move Data Value
	protected float					m_fAngX;
	/// <summary>
	/// Jump apex height and the time to reach it, stored by SetJump and read by SetJumpMove.
	/// </summary>
	protected float					m_fApex;
	/// <summary>
	/// m_fMTime is the elapsed jump time and m_fTTime is the total flight time. Both being zero
	/// means no TIME jump is pending.
	/// </summary>
	protected float					m_fATime;
	protected float					m_fMTime;
	protected float					m_fTTime;
	/// <summary>
	/// Gravity for the TIME arc, derived in SetJump from the apex and apex time.
	/// </summary>
	protected float					m_fGAccel;
	/// <summary>
	/// m_fMSpeed eases toward the target m_fTSpeed at m_fSSpeed per second, so each tick moves it
	/// by at most m_fSSpeed × 0.02.
	/// </summary>
	protected float					m_fTSpeed;
	protected float					m_fSSpeed;
	protected float					m_fMSpeed;
	// Bullet Time
	protected float					m_fBulTime;
	// Alpha Time
	protected float					m_fAlpTime;
	// Buff Damage Time
	protected float					m_fFireTime;
	protected float					m_fShockTime;
	// Camera Vibrate Value
	protected float					m_fVibValue;
	// Translate Move Data Value
	protected float					m_fVert;
	/// <summary>
	/// Per-tick change of the vertical offset m_fVert, recomputed each tick it moves and reset to
	/// zero once it reaches its target.
	/// </summary>
	protected float					m_fMVert;
	protected float					m_fTVert;
	protected float					m_fSVert;
	/// <summary>
	/// Lateral offset. Start sets it and its target to 2.4 × track, so no sideways drift happens
	/// until the target changes.
	/// </summary>
	protected float					m_fHori;
	protected float					m_fTHori;
	protected float					m_fMHori;
	protected float					m_fSHori;
	/// <summary>
	/// False only for AI 4. When true, RecvInit turns the enemy 180 degrees, MoveProc flips the
	/// lateral sign and m_fDis decreases instead of increasing.
	/// </summary>
	protected bool					m_bDir;
	// Shadow Flag
	protected bool					m_bShadow;
	// Lane
	protected short[]				m_sLane;
	/// <summary>
	/// Offset and scale applied to the ice, shock, fire and death effects spawned at this enemy.
	/// </summary>
	protected Vector3				m_vIcePos;
	protected Vector3				m_vIceSize;
	protected Vector3				m_vVert;
	protected Vector3				m_vHori;
	/// <summary>
	/// In TIME mode this holds the launch velocity. In a CONTROLLER side move it holds the
	/// remaining displacement and counts down to zero.
	/// </summary>
	protected Vector3				m_vMove;
	protected Vector3				m_vSPos;
	protected Vector3				m_vTPos;
	/// <summary>
	/// Vertical per-tick displacement in CONTROLLER mode. Gravity reduces it while airborne and it
	/// is zeroed on landing.
	/// </summary>
	protected Vector3				m_vVSpeed;
	/// <summary>
	/// Facing captured at the end of RecvInit. Side moves, dropped items and summons use it as the
	/// reference facing.
	/// </summary>
	protected Quaternion			m_qAIDir;

	/// <summary>
	/// Position along the course. BuffProc compares it with GameManager.m_fDistance, and MoveProc
	/// adds or subtracts the distance travelled each tick.
	/// </summary>
	protected float					m_fDis;
	protected float					m_fNum;				// Num
	/// <summary>
	/// Only 3 or 5 survive RecvInit. Type 5 drives the boss HP gauge, the START state and its own
	/// freeze, stop and flash rules.
	/// </summary>
	protected int					m_nType;			// Type
	protected int					m_nTrack;			// Track Index
	/// <summary>
	/// Zero-based object info index, set to sObj.nType - 1 in RecvInit.
	/// </summary>
	protected int					m_nIndex;
	protected int					m_nHP;
	// Buff Item
	protected int					m_nBuff;
	/// <summary>
	/// Remaining seconds for each buff, indexed by EnemyBuff.
	/// </summary>
	protected float[]				m_fBuff;
	/// <summary>
	/// Damage applied by each fire or shock tick, set in RecvDamage as defence plus half the
	/// triggering hit.
	/// </summary>
	protected float					m_fFire;
	protected float					m_fShock;
	// AI Info
	protected bool					m_bDamSkip;			// 1. Enemy Damage Skip : 0/1
	protected int					m_nMaxHP;			// 2. Enemy HP
	protected float					m_fAT;				// 3. Enemy Attack (AT * Num)
	protected float					m_fDE;				// 4. Enemy Defence (DE * Num)
	protected int					m_nAI;				// 5. AI Index
	protected int					m_nBullet;			// 6. Bullet Index
	protected int					m_nBulCnt;			// 7. Bullet Count
	protected float					m_fAS;				// 8. Enemy Attack Speed
	protected float					m_fPercent;			// 9. Item Percent
	protected int					m_nItem;			// 10. Item Index
	protected int					m_nScore;			// 11. Score (Score * Num)
	protected int					m_nSummon;			// 12. Summon Enemy Index
	protected float					m_fSummonNum;		// 13. Summon Enemy Num
	protected int					m_nSound;			// Skill Easing Sound
	protected int					m_nBulletSound;		// Bullet Sound

	/// <summary>
	/// When true, this object is in GameManager.m_oSummonList and Destroy removes it from that
	/// list.
	/// </summary>
	protected bool					m_bSummon;

	// Awake Function
	public virtual void Awake()
	{
		// Awake runs before RecvInit, so anything RecvInit writes into, such as m_sLane and
		// m_fBuff, has to be allocated here.
		m_Animation		= GetComponent<Animation>();
		m_Controller	= GetComponent<CharacterController>();
		
		m_bSummon		= false;
		m_nSummon		= 0;
		m_fSummonNum	= 0f;
		// A value of -1 means no sound plays when bullets fire.
		m_nBulletSound	= -1;

		// Element 0 is the leftmost reachable lane and element 1 the rightmost. RecvInit and
		// RecvLane fill them.
		m_sLane			= new short[2];
		m_oBullet		= null;
		m_eMoveType		= EnemyMove.NONE;
		m_ePreState		= EnemyState.NONE;
		m_eCurState		= EnemyState.NONE;
		m_fBuff			= new float [(int)EnemyBuff.MAX];
	}
	
	// Start is called before the first frame update
	public virtual void Start()
	{
		// Start runs after RecvInit has set m_nTrack and m_nMaxHP, so the lane offset and HP below
		// depend on that order.
		m_fAngX			= 0f;
		m_fApex			= 0f;
		m_fATime		= 0f;
		m_fMTime		= 0f;
		m_fTTime		= 0f;
		m_fGAccel		= 0f;
		m_fMSpeed		= 0f;
		m_fVert			= 0f;
		m_fMVert		= 0f;
		m_fTVert		= 0f;
		m_fSVert		= 0f;
		m_fMHori		= 0f;
		m_fSHori		= 0f;
		m_fHori			= 2.4f * m_nTrack;
		m_fTHori		= 2.4f * m_nTrack;
		m_fBulTime		= 0f;
		m_fAlpTime		= 0f;
		m_fFireTime		= 0f;
		m_fShockTime	= 0f;
		m_fVibValue		= 0f;
		m_tIceParent	= null;

		m_oIce			= null;
		m_oStop			= null;
		m_oFire			= null;
		m_oShock		= null;
		
		// Shadow Flag
		m_bShadow		= false;
		
		m_vIcePos		= Vector3.zero;
		m_vIceSize		= Vector3.zero;
		m_vVert			= Vector3.zero;
		m_vHori			= Vector3.zero;
		m_vMove			= Vector3.zero;
		m_vSPos			= Vector3.zero;
		m_vTPos			= Vector3.zero;
		m_vVSpeed		= Vector3.zero;
		
		
		// RecvInit has already scaled m_nMaxHP by the spawn multiplier.
		m_nHP			= m_nMaxHP;
		m_nBuff			= 0;
		m_fFire			= 0f;
		m_fShock		= 0f;
		m_nSound		= -1;

		// Type 5 shows the boss gauge at full HP and begins in START. Every other type begins in
		// IDLE.
		if (m_nType == 5)
		{
			GlobalObj.hud.bossHPGage.SetEnable(true);
			GlobalObj.hud.bossHPGage.SetRobotType(12);
			GlobalObj.hud.bossHPGage.SetTargetHP(GetTargetHP());
			SetState(EnemyState.START);
		}
		else
			SetState(EnemyState.IDLE);
	}

	// Destroy System Func
	public void Destroy()
	{
		// Summoned enemies leave the shared list first, so the list keeps no reference to a
		// destroyed object.
		if (m_bSummon)
			GameManager.m_oSummonList.Remove(this.gameObject);
		
		// Resolves to UnityEngine.Object.Destroy with a GameObject argument, not to this
		// parameterless method.
		Destroy(gameObject);
	}

	// Move Manager Func
	public void MoveProc()
	{
		// Condition
		if (m_eMoveType == EnemyMove.NONE)
			return;
		// Movement runs only in MOVE, JUMP or STOP. Other states leave the enemy where it is.
		if (m_eCurState != EnemyState.MOVE &&
	            m_eCurState != EnemyState.JUMP &&
	            m_eCurState != EnemyState.STOP)
			return;

		// Translate System
		if (m_eMoveType == EnemyMove.TRANSLATE)
		{
			// In TRANSLATE mode STOP freezes motion completely.
			if (m_eCurState == EnemyState.STOP)
				return;

			// Speed Acceleration
			m_fMSpeed = Mathf.MoveTowards(m_fMSpeed, m_fTSpeed, m_fSSpeed * 0.02f);
			// Vert Movement
			if (m_fVert != m_fTVert)
			{
				// Example: with m_fVert 0, target 1 and m_fSVert 5, one tick gives fMove 0.1 and
				// m_fMVert 0.1. The navigation child moves +0.1 up while the body translate below
				// applies -0.1, so the two shifts offset each other for the child when their axes
				// agree.
				float fMove = Mathf.MoveTowards(m_fVert, m_fTVert, m_fSVert * 0.02f);
				m_fMVert	= fMove - m_fVert;
				m_fVert		= fMove;
				m_vVert		= Vector3.up * -m_fMVert;
				m_Navigation.Translate(-m_vVert);
			} else {
				m_fMVert	= 0f;
				m_vVert		= Vector3.zero;
			}
			if (m_fHori != m_fTHori)
			{
				float fMove = Mathf.MoveTowards(m_fHori, m_fTHori, m_fSHori * 0.02f);
				m_fMHori	= fMove - m_fHori;
				m_fHori		= fMove;
				m_vHori		= Vector3.right * -m_fMHori;
			} else {
				m_fMHori	= 0f;
				m_vHori		= Vector3.zero;
			}
			
			// Body yaw follows the navigation child, with the extra pitch m_fAngX added on the x
			// axis.
			transform.rotation	= Quaternion.Euler(m_Navigation.eulerAngles + Vector3.right * m_fAngX);
			transform.Translate(Vector3.forward * m_fMSpeed * 0.02f + m_vHori + m_vVert);
			// When pitched, forward motion has a vertical part. The navigation child is moved
			// against it so it keeps its height.
			if (m_fAngX != 0f) m_Navigation.transform.Translate(Vector3.up * -transform.forward.y * m_fMSpeed * 0.02f);
			
			// For a unit forward vector this subtracts speed × 0.02, the distance stepped this
			// tick.
			m_fDis -= transform.forward.magnitude * m_fMSpeed * 0.02f;
		}
		// Time Move System
		else if (m_eMoveType == EnemyMove.TIME)
		{
			// The arc runs only while jumping or stopped, and only after SetJump has set a flight
			// time.
			if (m_eCurState != EnemyState.JUMP && m_eCurState != EnemyState.STOP)
				return;
			if (m_fMTime == 0f && m_fTTime == 0f)
				return;
			
			// Once elapsed time passes the total, the enemy snaps exactly to the target, clears
			// the arc, fires the one-shot shake and sound, and returns to IDLE. Before that,
			// position follows start + velocity × t - ½ g t² along world up.
			m_fMTime += 0.02f;
			if (m_fMTime > m_fTTime)
			{
				transform.position		= m_vTPos;

				m_fMTime = m_fTTime		= 0f;
				m_vSPos = m_vTPos		= Vector3.zero;
				if (m_fVibValue > 0f)
				{
					GameManager.m_sCameraManager.RecvVibrate(m_fVibValue);
					m_fVibValue = 0f;
				}
				if (m_nSound != -1)
				{
					GameManager.m_sCameraManager.PlayEffSound(m_nSound);
					m_nSound = -1;
				}
				if (m_eCurState == EnemyState.JUMP)
					SetState(EnemyState.IDLE);
			}
			else
				transform.position = m_vSPos + m_vMove * m_fMTime - Vector3.up * (0.5f * m_fGAccel * m_fMTime * m_fMTime);
		}
		// Controller Move System
		else if (m_eMoveType == EnemyMove.CONTROLLER)
		{
			// This mode needs a CharacterController. When stopped it still runs while vertical
			// speed is nonzero, so a stopped enemy keeps falling.
			if (m_Controller	== null)
				return;
			if (m_vVSpeed		== Vector3.zero && m_eCurState == EnemyState.STOP)
				return;
			
			Vector3 vSpeed		= Vector3.zero;
			CollisionFlags Crl	= 0;

			// Speed Acceleration
			m_fMSpeed = Mathf.MoveTowards(m_fMSpeed, m_fTSpeed, m_fSSpeed * 0.02f);
			// With a navigation child the enemy follows the course. Without one it can only finish
			// a pending side move.
			if (m_Navigation)
			{
				// Vert Movement
				if (m_fVert != m_fTVert)
				{
					// The sign here is the reverse of TRANSLATE mode: the delta is old minus new,
					// and it shifts the controller centre rather than the transform.
					float fMove = Mathf.MoveTowards(m_fVert, m_fTVert, m_fSVert * 0.02f);
					m_fMVert	= m_fVert - fMove;
					m_fVert		= fMove;
					m_vVert		= transform.up * m_fMVert;
					m_Controller.center += m_vVert;
					
				}
				if (m_fHori != m_fTHori)
				{
					float fMove = Mathf.MoveTowards(m_fHori, m_fTHori, m_fSHori * 0.02f);
					m_fMHori	= fMove - m_fHori;
					m_fHori		= fMove;
					// Lateral motion is mirrored when m_bDir is set, matching the 180-degree turn
					// made in RecvInit.
					m_vHori		= transform.right * m_fMHori * (m_bDir ? -1 : 1);
				} else {
					m_fMHori	= 0f;
					m_vHori		= Vector3.zero;
				}

				
				transform.rotation	= Quaternion.Euler(m_Navigation.eulerAngles + Vector3.right * m_fAngX);
				if (m_fAngX != 0f) m_Controller.center += Vector3.up * -transform.forward.y * m_fMSpeed * 0.02f;
				
				// Move Vector
				vSpeed = transform.forward * m_fMSpeed * 0.02f + m_vHori;
				// Horizontal motion is flattened. Vertical motion comes only from m_vVSpeed.
				vSpeed.y = 0f;
				vSpeed += m_vVSpeed;
				Crl = m_Controller.Move(vSpeed);
				if (m_bDir)
					m_fDis -= m_Controller.velocity.magnitude * 0.02f;
				else
					m_fDis += m_Controller.velocity.magnitude * 0.02f;
			}
			else if (m_vMove != Vector3.zero)
			{
				// Speed Acceleration
				vSpeed = transform.forward * m_fMSpeed * 0.02f;
				// The step is capped to what remains. Example: 2.4 remaining at 0.2 per tick takes
				// 12 ticks, and a shorter final step is clipped to the remainder and ends the move
				// in IDLE.
				vSpeed.y = 0f;

				if (vSpeed.magnitude >= m_vMove.magnitude)
				{
					vSpeed = m_vMove;
					SetState(EnemyState.IDLE);
				}
				m_vMove -= vSpeed;
				Crl = m_Controller.Move(vSpeed);
			}
			else
				SetState(EnemyState.IDLE);
			
			// Calculation of Gravitation
			if ((Crl & CollisionFlags.Below) != 0)
			{
				// Touching ground clears vertical speed and ends a jump. Otherwise gravity is
				// applied and the controller is moved a second time.
				m_vVSpeed = Vector3.zero;
				if (m_eCurState == EnemyState.JUMP)
					SetState(EnemyState.IDLE);
			}
			else
			{
				// Gravity lowers the vertical step by m_fGravity × 0.02 each airborne tick.
				m_vVSpeed -= Vector3.up * GameManager.m_fGravity * 0.02f;
				Crl = m_Controller.Move(m_vVSpeed);
				
				// when the velocity of gravity is 0f, the flag is maintained. so we must exclude it.
				if ((Crl & CollisionFlags.Below) != 0)
				{
					m_vVSpeed = Vector3.zero;
					if (m_eCurState == EnemyState.JUMP)
						SetState(EnemyState.IDLE);
				}
			}
		}
	}

	// Buff Manager Func
	public void BuffProc()
	{
		// Dead Skip
		if (m_eCurState == EnemyState.DEAD)
			return;

		// Special Buff Damage Skip
		if (GameManager.IsGameBuff(GameBuff.ENEMYKILL) ||
			GameManager.IsGameBuff(GameBuff.ENEMYCOIN))
		{
			// Under kill buffs, any non-type-5 enemy within 20 units ahead dies at once. Example:
			// m_fDis 150 triggers when m_fDistance reaches 130. The coin variant also drops item
			// 34.
			if (m_nType != 5 &&
				GameManager.m_fDistance >= m_fDis - 20f)
			{
				if (GameManager.IsGameBuff(GameBuff.ENEMYCOIN))
				{
					Instantiate(GameManager.m_oEffectList[20], transform.FindChild("DamagePos").position, transform.rotation);
					CreateItem(34);
				}
				else
					Instantiate(GameManager.m_oEffectList[21], transform.position + m_vIcePos, transform.rotation);
				
				RecvDead(false);
				return;
			}
		}
		
		// Buff Time (Stop)
		if (GameManager.IsGameBuff(GameBuff.STOPTIME))
		{
			// Stop-time pins the STOP buff with a zero timer. The timer goes negative next tick,
			// but deletion is skipped while stop-time lasts.
			if (!IsBuff(EnemyBuff.STOP))
				SetBuff(EnemyBuff.STOP, 0f);
		}
		
		
		// Buff Process System
		if (m_nBuff <= 0 || m_nBuff >= Mathf.Pow(2, 16))
			return;
		
		// Buff Time Calculation (while)
		int nBuff	= 0;
		// Active buffs are taken highest bit first. Example: m_nBuff 20 (FIRE and SHOCK): log2(20)
		// ≈ 4.32 rounds up to 5, then drops to 4 (FIRE) and clears that bit, leaving 4. log2(4) =
		// 2 gives SHOCK, and the mask becomes 0, ending the loop.
		int nBit	= m_nBuff;
		do
		{
			nBuff = Mathf.CeilToInt(Mathf.Log(nBit, 2f));
			if (Mathf.Log(nBit, 2f) < nBuff) nBuff--;
			nBit &= ~(1 << (nBuff & 0x1F));
			
			// Buff Time Count
			m_fBuff[nBuff] -= 0.02f;
			// Each active timer loses 0.02 per call. An expired buff is removed through DelBuff so
			// its effect object is hidden.
			if (m_fBuff[nBuff] < 0f)
			{
				if (nBuff == (int)EnemyBuff.STOP &&
					GameManager.IsGameBuff(GameBuff.STOPTIME))
					continue;
					
				DelBuff((EnemyBuff)nBuff);
				m_fBuff[nBuff] = 0f;
			}
			else
			{
				// Buff Damage Calculation
				Damage sDamage;
				// Fire and shock hit roughly once per second. The per-buff timer counts down from
				// 1, and each tick deals damage as a dot, so it still lands while the enemy is in
				// SUMMON state.
				if (nBuff == (int)EnemyBuff.FIRE)
				{
					m_fFireTime -= 0.02f;
					if (m_fFireTime < 0f)
					{
						sDamage.fDamage		= m_fFire;
						sDamage.nPro		= 0;
						sDamage.fAlpha		= 0.3f;
						sDamage.bDot		= true;
						sDamage.bSkip		= true;
						sDamage.bSkill		= false;
						sDamage.bCritical	= false;
						RecvDamage(sDamage);
						m_fFireTime = 1f;
					}
				}
				if (nBuff == (int)EnemyBuff.SHOCK)
				{
					m_fShockTime -= 0.02f;
					if (m_fShockTime < 0f)
					{
						sDamage.fDamage		= m_fShock;
						sDamage.nPro		= 0;
						sDamage.fAlpha		= 0.3f;
						sDamage.bDot		= true;
						sDamage.bSkip		= true;
						sDamage.bSkill		= false;
						sDamage.bCritical	= false;
						RecvDamage(sDamage);
						m_fShockTime = 1f;
					}
				}
			}
		} while (nBit > 0);
	}

	// Set Buff Func
	public void SetBuff(EnemyBuff eBuff, float fTime)
	{
		// Each effect object is created once and afterwards only re-activated. It is parented to
		// m_tIceParent when set, otherwise to this transform.
		switch (eBuff)
		{
			// Set Species Stop State (Stop Timer)
			case EnemyBuff.STOP:
				if (m_oStop)
				{
					m_oStop.SetActive(true);
				}
				else
				{
					m_oStop = Instantiate(GameManager.m_oEffectList[12],
										  transform.FindChild("DamagePos").position + transform.up * 0.5f,
										  transform.rotation) as GameObject;
					if (m_oStop != null)
						m_oStop.transform.parent = m_tIceParent == null ? transform : m_tIceParent;
				}
				
				// STOP and FREEZE both freeze the current animation and put the enemy in STOP.
				// Shock and fire leave the state alone.
				SetAnimationEnabled(m_eCurState, false);
				SetState(EnemyState.STOP);
				break;
			// Set Frozen State
			case EnemyBuff.FREEZE:
				if (m_oIce)
				{
					m_oIce.SetActive(true);
				}
				else
				{
					m_oIce = Instantiate(GameManager.m_oEffectList[0],
										 transform.position + m_vIcePos,
										 transform.rotation) as GameObject;
					if (m_oIce != null)
					{
						m_oIce.transform.localScale = m_vIceSize;
						m_oIce.transform.parent = m_tIceParent == null ? transform : m_tIceParent;
					}
				}
				
				SetAnimationEnabled(m_eCurState, false);
				SetState(EnemyState.STOP);
				break;
			// Set Electric Shock State
			case EnemyBuff.SHOCK:
				if (m_oShock)
				{
					m_oShock.SetActive(true);
				}
				else
				{
					m_oShock = Instantiate(GameManager.m_oEffectList[10],
										   transform.position + m_vIcePos,
										   transform.rotation) as GameObject;
					if (m_oShock != null)
					{
						m_oShock.transform.localScale = m_vIceSize;
						m_oShock.transform.parent = m_tIceParent == null ? transform : m_tIceParent;
					}
				}
				// Arms the first shock tick about one second after the buff starts.
				m_fShockTime = 1f;
				break;
			// Set Fire Burn State
			case EnemyBuff.FIRE:
				if (m_oFire)
				{
					m_oFire.SetActive(true);
				}
				else
				{
					m_oFire = Instantiate(GameManager.m_oEffectList[11],
										  transform.position + m_vIcePos,
										  transform.rotation) as GameObject;
					if (m_oFire != null)
					{
						m_oFire.transform.localScale = m_vIceSize;
						m_oFire.transform.parent = m_tIceParent == null ? transform : m_tIceParent;
					}
				}
				m_fFireTime = 1f;
				break;
		}
		
		// Masking the shift to 0..31 keeps it in range for an int. The timer is stored after the
		// bit is set, and 0 is used for stop-time.
		m_nBuff |= 1 << ((int)eBuff & 0x1F);
		m_fBuff[(int)eBuff] = fTime;
	}

	// Delete Buff Func
	public void DelBuff(EnemyBuff eBuff)
	{
		// Hides the effect and clears the bit and timer. For STOP and FREEZE it re-enables the
		// animation of the state recorded before the stop, but m_eCurState is not changed here.
		switch (eBuff)
		{
			// Del Stop State
			case EnemyBuff.STOP:
				if (m_oStop)
					m_oStop.SetActive(false);
				
				SetAnimationEnabled(m_ePreState, true);
				break;
			// Del Frozen State
			case EnemyBuff.FREEZE:
				if (m_oIce)
					m_oIce.SetActive(false);
				
				SetAnimationEnabled(m_ePreState, true);
				break;
			// Del Electric Shock State
			case EnemyBuff.SHOCK:
				if (m_oShock)
					m_oShock.SetActive(false);
				m_fShockTime = 0f;
				break;
			// Del Fire Burn State
			case EnemyBuff.FIRE:
				if (m_oFire)
					m_oFire.SetActive(false);
				m_fFireTime = 0f;
				break;
		}
		
		m_nBuff &= ~(1 << ((int)eBuff & 0x1F));
		m_fBuff[(int)eBuff] = 0f;
	}
	
	// Buff Check Func
	public bool IsBuff(EnemyBuff eBuff)
	{
		// Reports whether the buff's bit is set, whatever its remaining time.
		return ((m_nBuff & (1 << (int)eBuff)) > 0) ? true : false;
	}


	// Rendering Manager Func
	public void RenderProc()
	{
		// Condition
		if (m_fAlpTime <= 0f) return;
		
		// The flash timer is set by RecvDamage, and only type 5 gets a nonzero value. Example:
		// fAlpha 1 gives 0.5 s, or 25 ticks.
		m_fAlpTime -= 0.02f;
		if (m_fAlpTime > 0f)
		{
			// Alternates every 0.1 s: at 0.38, floor(3.8) = 3 is odd and the enemy turns red; at
			// 0.48, 4 is even and it turns grey.
			if (Mathf.FloorToInt(m_fAlpTime * 10f) % 2 == 1)
				SetColor(0.7f, 0.2f, 0.2f, 1f);
			else
				SetColor(0.5f, 0.5f, 0.5f, 1f);
		}
		else
		{
			m_fAlpTime = 0f;
			SetColor(0.5f, 0.5f, 0.5f, 1f);
		}
	}

	// set Color Func
	public void SetColor(float fR, float fG, float fB, float fA)
	{
		// Color.clear is only a starting value, since all four channels are overwritten.
		Color sColor	= Color.clear;
		sColor.r		= fR;
		sColor.g		= fG;
		sColor.b		= fB;
		sColor.a		= fA;
		
		// Only direct children are tinted. Reading renderer.material gives each renderer its own
		// material instance, so shared materials are not changed.
		foreach (Transform tTrans in transform)
		{
			if (tTrans.renderer != null)
				tTrans.renderer.material.SetColor("_Color", sColor);
		}
	}

	// Vibrate Manager Func
	public virtual void Vibrate()
	{
		GameManager.m_sCameraManager.RecvVibrate(0.01f);
	}

	// State Setting Func
	public virtual void SetState(EnemyState eNextState)
	{
		// Base behaviour only records the transition. Overrides can add animation or logic.
		m_ePreState = m_eCurState;
		m_eCurState = eNextState;
		
	}

	// Animation Setting Func
	public virtual void SetAnimationEnabled(EnemyState eEnemyState, bool bEnabled)
	{}

	// Animation Speed Setting Func
	public virtual void SetAnimationSpeed(EnemyState eEnemyState, float fSpeed)
	{}

	// Check Item
	public void CheckItem()
	{
		// Random
		int nPercent = Mathf.RoundToInt(m_fPercent + GameManager.m_fItemDrop);
		// Drop chance is the rounded sum in percent. Example: m_fPercent 20 plus m_fItemDrop 5
		// gives 25, and Random.Range(1, 101) yields 1..100, so it drops 25% of the time. At 100 or
		// more it always drops.
		if (nPercent <= 0)
			return;
		if (nPercent >= 100 || Random.Range(1, 101) <= nPercent)
		{
			// Splits the drop between item 6 and item 52. Example: (20 × 0.5 + m_fHPDrop 0) / 25 ×
			// 100 = 40, so 40% of drops are item 6.
			nPercent = Mathf.RoundToInt((m_fPercent * 0.5f + GameManager.m_fHPDrop)
										/ (m_fPercent + GameManager.m_fItemDrop) * 100f);
			if (Random.Range(1, 101) <= nPercent)
				CreateItem(6);
			else
				CreateItem(52);
		}
	}

	// Create Item
	public void CreateItem(int nType)
	{
		// nType is one-based. Only info type 4 with a model is spawned.
		ObjInfo sInfo = GameManager.m_sObjInfo[nType - 1];
		if (sInfo.nType != 4)
			return;
		
		if (sInfo.nModel == -1)
			return;
		ObjModel sModel = GameManager.m_oObjList[sInfo.nModel];
	
		GameObject oItem = Instantiate(sModel.oModel, transform.position, m_qAIDir) as GameObject;
	
		Obj sObj;
		// The item gets this enemy's rounded distance and current track, so it is placed where the
		// enemy was.
		sObj.nDis = Mathf.RoundToInt(m_fDis);
		sObj.nType = nType;
		sObj.nPos = m_nTrack;
		sObj.fNum = 1f;
		sObj.fY = -1f;
		sObj.bSummon = false;
		// The struct is boxed for SendMessage. A Rigidbody is then added when the prefab lacks
		// one.
		oItem.SendMessage("RecvInit", (object)sObj, SendMessageOptions.DontRequireReceiver);
		
		// Add Component check (RigidBody)
		if (oItem.GetComponent<Rigidbody>() == null)
			oItem.AddComponent<Rigidbody>();
	}

	// Enemy Dead Func
	public void SetEnemyDead(bool bExplosion)
	{
		// Death is handled in a coroutine so the effects start after a short delay.
		StartCoroutine(EnemyDead(bExplosion));
	}
	public IEnumerator EnemyDead(bool bExplosion)
	{
		// Either explodes into a bullet or spawns the death effect, then destroys itself. Object
		// destruction is deferred to the end of the frame, so CheckItem can still read the
		// transform.
		yield return new WaitForSeconds(0.2f);
		if (bExplosion)
			Explosion();
		else
		{
			Instantiate(GameManager.m_oEffectList[3],
						transform.position + m_vIcePos,
						transform.rotation);
			Destroy();
		}
		CheckItem();
		yield break;
	}

	// BOSS Dead Func
	public void SetBossDead()
	{
		// Clears a freeze first so the frozen animation and ice are not left over during the boss
		// death sequence.
		if (IsBuff(EnemyBuff.FREEZE))
			DelBuff(EnemyBuff.FREEZE);
		
		GameManager.SummonEnemyDead();

		GlobalObj.gameEndInfo.bMissionResult = true;
		GlobalObj.hud.bossHPGage.SetEnable(false);
		GameManager.SetMode(PlayerMode.EVENTING);
		GameManager.m_sCameraManager.RecvTarObj(this.gameObject);
		StartCoroutine(BossDead());
	}
	public IEnumerator BossDead()
	{
		// The sequence runs: first effect at once, second after 1 s, then after another 1.5 s the
		// player is told to reset speed and lateral position, and the boss is destroyed.
		GameObject			oEffect = null;
		oEffect = Instantiate(GameManager.m_oEffectList[5],
							  transform.position + transform.up * 1.2f,
							  transform.rotation) as GameObject;
		if (oEffect != null)
			oEffect.transform.parent = m_tIceParent == null ? transform : m_tIceParent;


		yield return new WaitForSeconds(1f);
		
		Instantiate(GameManager.m_oEffectList[4],
					transform.position + m_vIcePos,
					transform.rotation);
		
		yield return new WaitForSeconds(1.5f);
		GameManager.m_oPlayer.SendMessage("RecvSpeed", -1f, SendMessageOptions.DontRequireReceiver);
		GameManager.m_oPlayer.SendMessage("RecvHori", 0f, SendMessageOptions.DontRequireReceiver);
		Destroy();
		
		yield break;
	}

	// Bullet Func
	public void Bullet()
	{
		// Fires one bullet from each child named BulletPos_1 to BulletPos_N that exists. Missing
		// points are skipped.
		if (m_oBullet == null || m_nBulCnt == 0) return;

		BulletInit sInit;
		GameObject oBullet = null;

		StringBuilder sb = new StringBuilder();
		for (int i = 1; i <= m_nBulCnt; i++)
		{
			// The builder is cleared in both paths, so each name is built fresh.
			if (transform.FindChild(sb.AppendFormat("BulletPos_{0}", i).ToString()) == null)
			{
				sb.Remove(0, sb.Length);
				continue;
			}
			
			// Bullets get this enemy's bullet index, lane and attack. The owner field is set to
			// this enemy.
			sInit.nType = m_nBullet;
			sInit.nTrack = m_nTrack;
			sInit.fSpeed = 0f;
			sInit.fAttack = m_fAT;
			sInit.oPlayer = this.gameObject;
			
			oBullet = Instantiate(m_oBullet,
								  transform.FindChild(sb.ToString()).position,
								  transform.FindChild(sb.ToString()).rotation) as GameObject;
			oBullet.SendMessage("RecvInit", sInit, SendMessageOptions.DontRequireReceiver);
			// The bullet sound plays once per bullet fired.
			if (m_nBulletSound != -1)
				GameManager.m_sCameraManager.PlayEffSound(m_nBulletSound);
			sb.Remove(0, sb.Length);
		}
	}

	// Explosion Func
	public void Explosion()
	{
		// A single bullet spawns at the enemy's centre with the same settings Bullet uses, and
		// then the enemy removes itself.
		BulletInit sInit;
		GameObject oBullet = null;

		sInit.nType = m_nBullet;
		sInit.nTrack = m_nTrack;
		sInit.fSpeed = 0f;
		sInit.fAttack = m_fAT;
		sInit.oPlayer = this.gameObject;
		
		oBullet = Instantiate(m_oBullet,
							  transform.position,
							  transform.rotation) as GameObject;
		oBullet.SendMessage("RecvInit", sInit, SendMessageOptions.DontRequireReceiver);
		
		Destroy();
	}

	// Summon Func
	public bool Summon()
	{
		// nNum is the rounded spawn multiplier. The start position is shifted by 2.4 × track along
		// the right axis.
		int nObj = 0;
		int nNum = Mathf.RoundToInt(m_fNum);
		float fDis = m_fDis;
		float fNum = 1f;
		
		GameObject oModel;
		Vector3 vPos = transform.position + transform.right * (2.4f * m_nTrack);
		
		GameManager.m_bSummon = true;
		
		// Enemy Random Settings
		if (m_nSummon == 0)
		{
			// The first table is used when summons already exist, or when Random.Range(0, 10) is
			// odd (1, 3, 5, 7, 9), which is half the time. The two tables have 8 and 9 entries,
			// covering Random.Range(0, 8) and (0, 9).
			if (GameManager.m_oSummonList.Count > 0 || Random.Range(0, 10) % 2 > 0)
			{
				switch (Random.Range(0, 8))
				{
					case 0: nObj = 2;	// SLIMEM
						break;
					case 1: nObj = 10;	// METOR
						break;
					case 2: nObj = 17;	// MEGA MET
						break;
					case 3: nObj = 25;	// MECHATANK
						break;
					case 4: nObj = 31;	// BO2
						break;
					case 5: nObj = 14;	// BEE L
						break;
					case 6: nObj = 21;	// SKELE
						break;
					case 7: nObj = 22;	// SKELE
						break;
				}
			}
			else
			{
				switch (Random.Range(0, 9))
				{
					case 0: nObj = 3;	// PAKUN
						break;
					case 1: nObj = 9;	// MET
						break;
					case 2: nObj = 11;	// MEGAMAN
						break;
					case 3: nObj = 27;	// MEGA GREEN
						break;
					case 4: nObj = 49;	// MEGA BIG
						break;
					case 5: nObj = 12;	// BEE M
						break;
					case 6: nObj = 15;	// BUSH
						break;
					case 7: nObj = 23;	// SKELE2
						break;
					case 8: nObj = 32;	// BO3
						break;
				}
			}
			// Random summons inherit this enemy's multiplier.
			fNum = m_fNum;
		}
		else
		{
			// Summon Setting Value
			nObj = m_nSummon;
			// A kind and multiplier set by RecvSummon replace the random choice.
			fNum = m_fSummonNum;
		}
		
		// Per-kind spawn offsets. In most cases the forward offset is paired with an opposite
		// change to fDis, for example forward +5 with distance -5 and forward -20 with distance
		// +20.
		switch (nObj)
		{
			case 25:// MECHATANK
				fDis -= 5f;
				vPos += transform.forward * 5f + transform.up * 2.5f;
				break;
			case 14:// BEE L
				fDis += 20f;
				vPos += transform.forward * -20f + transform.up * 5f;
				break;
			case 21:// SKELE
			case 22:// SKELE
				fDis += 20f;
				vPos += transform.forward * -20f + transform.up * 3f;
				break;
			case 17:// MEGA MET
			case 31:// BO2
				vPos += transform.forward * 5f;
				break;
			default:
				fDis -= 5f;
				vPos += transform.forward * 5f;
				break;
		}
		
		// Caps the count at the number of lanes. Example: m_nTrack 2 allows at most 5.
		if (nNum > GameManager.m_nTrack * 2 + 1)
			nNum = GameManager.m_nTrack * 2 + 1;
		
		if (fNum < 1f)
			return false;
		
		// Bails out when the kind has no model. Object info uses one-based kinds.
		if ((oModel = GameManager.m_oObjList[GameManager.m_sObjInfo[nObj - 1].nModel].oModel) == null)
			return false;
		
		// Summons face 180 degrees around transform.up from this enemy's stored facing.
		StartCoroutine(GameManager.SummonEnemy(nNum,
											   nObj,
											   fDis,
											   fNum,
											   oModel,
											   vPos,
											   Quaternion.Euler(m_qAIDir.eulerAngles + transform.up * 180f)));

		return true;
	}

	// Thread Enemy Data Init Func
	public virtual void RecvInit(Obj sObj)
	{
		// sObj.nType is one-based.
		ObjInfo sInfo = GameManager.m_sObjInfo[sObj.nType - 1];
		
		// Enemy Distance Setting
		m_fDis = (float)sObj.nDis;
		// Enemy Number Setting
		m_fNum = sObj.fNum;
		// Set Dir
		m_bDir = sInfo.nAI == 4 ? false : true;
		// Set Summon Flag
		m_bSummon = sObj.bSummon;

		// Check Available Enemy Type
		if (sInfo.nType != 3 &&
			sInfo.nType != 5)
		{
			// Any object whose info type is not 3 or 5 removes itself at once.
			Destroy();
			return;
		}

		// Name Setting
		StringBuilder sb = new StringBuilder(gameObject.name);
		gameObject.name = sb.AppendFormat("_{0}",
										  Mathf.RoundToInt(m_fDis)).ToString();
		
		// Position Setting
		transform.position += transform.right.normalized * 2.4f * (sObj.nPos - 1);
		// Rotation Setting
		if (m_bDir)
			transform.rotation = Quaternion.Euler(transform.eulerAngles + transform.up * 180);

		// Stats are scaled by the spawn multiplier. Example: fHP 100 with fNum 1.5 gives 150.
		m_nType			= sInfo.nType;
		m_nMaxHP		= Mathf.RoundToInt(sInfo.fHP * m_fNum);
		m_fAT			= sInfo.fAT * m_fNum;
		m_fDE			= sInfo.fDE * m_fNum;
		m_nAI			= sInfo.nAI;
		// Converted to zero-based, so -1 means the enemy has no bullet.
		m_nBullet		= sInfo.nBullet - 1;
		m_nBulCnt		= sInfo.nBulCnt;
		m_fAS			= sInfo.fAS;
		m_fPercent		= sInfo.fPercent;
		m_nItem			= sInfo.nItem;
		m_nScore		= Mathf.RoundToInt(sInfo.nScore * m_fNum);
		// Lane index is nPos - 1, matching the position shift above.
		m_nTrack		= sObj.nPos - 1;

		m_nIndex		= sObj.nType - 1;
		// Captured after the optional 180-degree turn.
		m_qAIDir		= transform.rotation;
		
		// By default the enemy can reach every lane from -m_nTrack to +m_nTrack.
		m_sLane[0]		= (short)(-GameManager.m_nTrack);
		m_sLane[1]		= (short)GameManager.m_nTrack;
		
		// Set Bullet
		if (m_nBullet >= 0)
		{
			// If the bullet model is missing, the method returns early and the controller and
			// navigation setup below are skipped.
			if ((m_oBullet = GameManager.m_oObjList[
				 GameManager.m_sBulletInfo[m_nBullet].nModel].oModel) == null)
				return;
		}
		
		// Controller Setting
		if (m_Controller != null)
			m_Controller.center = Vector3.up * (0.6f - sObj.fY);
		
		// Navigation Setting (AI 1, 3, 4)
		if (m_nAI == 1 ||
			m_nAI == 3 ||
			m_nAI == 4)
		{
			// The navigation child spawns at the same lifted height used for the controller
			// centre, is parented here, and gets a direction flag that mirrors m_bDir.
			if ((m_Navigation = Instantiate(
				 Resources.Load("Prefab/Enemy/EnemyNavigation", typeof(Transform)),
				 transform.position + transform.up * (0.6f - sObj.fY),
				 transform.rotation) as Transform) == null)
				return;
			
			NaviInit sNaviInit;
			sNaviInit.nTrack = m_nTrack;
			sNaviInit.bDir = m_nAI == 4 ? false : true;
			m_Navigation.parent = transform;
			m_Navigation.SendMessage("RecvInit", sNaviInit, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Track Lane Init Func
	public void RecvLane(byte bLane)
	{
		// Bit i + 1 of bLane marks lane i as blocked. The scan walks outward from the current lane
		// and stops before the first blocked lane. Example: track 0, m_nTrack 1 and bLane 0b100
		// give limits [-1, 0].
		int i;
		m_sLane[0] = (short)m_nTrack;
		m_sLane[1] = (short)m_nTrack;
		
		// Lane Left Setting
		for (i = m_nTrack - 1; i >= -GameManager.m_nTrack; i--)
		{
			if ((bLane & (1 << (i + 1))) != 0)
				break;
			m_sLane[0] = (short)i;
		}
		
		// Lane Right Setting
		for (i = m_nTrack + 1; i <= GameManager.m_nTrack; i++)
		{
			if ((bLane & (1 << (i + 1))) != 0)
				break;
			m_sLane[1] = (short)i;
		}
	}

	// Damage Process Func
	public virtual bool RecvDamage(Damage sDamage)
	{
		// Dead enemies ignore damage. Summoning enemies ignore everything except dots.
		int nDamage = 0;
		if (m_eCurState == EnemyState.DEAD ||
			((m_eCurState == EnemyState.SUMMON) && !sDamage.bDot))
			return false;
		
		// A frozen enemy hit by ice (nPro 1), or a stopped enemy hit by light (nPro 5), takes half
		// of (damage - defence). No buff or state change follows, and the method returns false.
		// Example: 50 against DE 10 gives 20.
		if (m_eCurState == EnemyState.STOP)
		{
			if (IsBuff(EnemyBuff.FREEZE) && sDamage.nPro == 1)
			{
				nDamage = Mathf.Max(0, Mathf.RoundToInt((sDamage.fDamage - m_fDE) * 0.5f));
				
				if (m_nHP - nDamage <= 0)
					RecvDead(sDamage.bSkill);
				else
					m_nHP -= nDamage;
				
				if (m_nType == 5)
					GlobalObj.hud.bossHPGage.SetTargetHP(GetTargetHP());
				
				if (transform.FindChild("DamagePos") != null)
					GameManager.DrawDamage(transform.FindChild("DamagePos").position,
										   nDamage,
										   sDamage.bCritical);
				return false;
			}
			if (IsBuff(EnemyBuff.STOP) && sDamage.nPro == 5)
			{
				nDamage = Mathf.Max(0, Mathf.RoundToInt((sDamage.fDamage - m_fDE) * 0.5f));
				
				if (m_nHP - nDamage <= 0)
					RecvDead(sDamage.bSkill);
				else
					m_nHP -= nDamage;

				if (m_nType == 5)
					GlobalObj.hud.bossHPGage.SetTargetHP(GetTargetHP());
				
				if (transform.FindChild("DamagePos") != null)
					GameManager.DrawDamage(transform.FindChild("DamagePos").position,
										   nDamage,
										   sDamage.bCritical);
				return false;
			}
		}

		// Normal damage is damage minus defence, floored at 0. A hit that brings HP to 0 or below
		// kills instead of subtracting.
		if ((nDamage = Mathf.RoundToInt(sDamage.fDamage - m_fDE)) < 0)
			nDamage = 0;
		
		if (m_nHP - nDamage <= 0)
			RecvDead(sDamage.bSkill);
		else
		{
			m_nHP -= nDamage;
			// Only type 5 flashes, for half of fAlpha. Resetting m_fMSpeed makes the enemy
			// accelerate again from rest.
			m_fAlpTime = m_nType == 5 ? sDamage.fAlpha * 0.5f : 0f;
			m_fMSpeed = 0f;
			// Pro Check
			switch (sDamage.nPro)
			{
				// Ice
				case 1:
					// Type 5 freezes only when Random.Range(0, 10) returns 5 or 7, a 20% chance,
					// and only for 2 s. Other types always freeze for 3 s.
					if (m_nType == 5)
					{
						int nFreeze = Random.Range(0, 10);
						if (nFreeze == 5 || nFreeze == 7)
							SetBuff(EnemyBuff.FREEZE, 2f);
					}
					else
						SetBuff(EnemyBuff.FREEZE, 3f);
					break;
				// Shock
				case 2:
					SetBuff(EnemyBuff.SHOCK, 3f);
					// The stored dot is defence plus half the hit, and RecvDamage subtracts
					// defence again on each tick. Example: DE 10 and a 30-point hit store 25, so
					// each tick deals 15.
					m_fShock = m_fDE + (nDamage >> 1);
					break;
				// Wind
				case 3:
					break;
				// Fire
				case 4:
					SetBuff(EnemyBuff.FIRE, 3f);
					m_fFire = m_fDE + (nDamage >> 1);
					break;
				// Light
				case 5:
					if (m_nType == 5)
					{
						int nStop = Random.Range(0, 10);
						if (nStop == 5 || nStop == 7)
							SetBuff(EnemyBuff.STOP, 2f);
					}
					else
						SetBuff(EnemyBuff.STOP, 3f);
					break;
			}
			
			// DAMAGE is entered only for a real hit when the enemy is not frozen, stopped or busy
			// attacking, jumping, moving, summoning or using a skill.
			if (nDamage > 0 && !IsBuff(EnemyBuff.FREEZE) && !IsBuff(EnemyBuff.STOP) &&
				m_eCurState != EnemyState.ATTACK && m_eCurState != EnemyState.JUMP &&
				m_eCurState != EnemyState.MOVE && m_eCurState != EnemyState.SUMMON &&
				m_eCurState != EnemyState.SKILL)
				SetState(EnemyState.DAMAGE);
			
			GameManager.m_sCameraManager.PlayEffSound(1);
		}
		
		// The gauge is refreshed after a kill as well. The method returns true for both kills and
		// non-lethal hits.
		if (m_nType == 5)
			GlobalObj.hud.bossHPGage.SetTargetHP(GetTargetHP());
		
		if (transform.FindChild("DamagePos") != null)
			GameManager.DrawDamage(transform.FindChild("DamagePos").position,
								   nDamage,
								   sDamage.bCritical);
		return true;
	}

	// Dead Process Func
	public void RecvDead(bool bSkill)
	{
		// Condition
		if (m_eCurState == EnemyState.DEAD)
			return;
		
		// The guard above keeps a second call from counting the kill and score twice. This method
		// neither plays death effects nor destroys the object.
		m_nHP = 0;
		SetState(EnemyState.DEAD);
		
		// PlayData Object Dead Num Record
		GameManager.m_sPlayData.nObj[m_nIndex - 1]++;
		// PlayData Object Score Record
		GameManager.m_sPlayData.nScore += m_nScore;
		
		GlobalObj.hud.scoreLbl.SetTargetScore(GameManager.m_sPlayData.nScore);
		// Kills not made by a skill send the player 1 + round(m_fAction) action value.
		if (!bSkill)
			GameManager.m_oPlayer.SendMessageUpwards("RecvActValue",
													1 + Mathf.RoundToInt(GameManager.m_fAction),
													 SendMessageOptions.DontRequireReceiver);

		GameManager.m_sCameraManager.PlayEffSound(0);
	}

	// Summon Process Func
	public void RecvSummon(Summon sSummon)
	{
		// Only type 5 accepts a summon setup. Summon then uses this kind and multiplier in place
		// of a random pick.
		if (m_nType != 5)
			return;
			
		m_nSummon = sSummon.nObj;
		m_fSummonNum = sSummon.fNum;
	}

	// Status Func
	public void RecvStop()
	{
		// A one-second STOP buff.
		SetBuff(EnemyBuff.STOP, 1f);			
	}

	// Pause Func
	public void RecvPause(bool bPause)
	{
		if (m_Animation == null)
			return;
			
		// The animation's enabled flag is set to the value passed in.
		m_Animation.enabled = bPause;
	}

	// Send Damage TrackObject Func
	public virtual void SendDamage(GameObject oTarget)
	{
		// For Filp Skill
		if (GameManager.IsGameBuff(GameBuff.INVINCIBLE))
			return;
			
		// Contact damage equals this enemy's attack with no element. It is sent up the target's
		// hierarchy and skipped entirely under the INVINCIBLE game buff.
		Damage sDamage;
		sDamage.fDamage		= m_fAT;
		sDamage.nPro		= 0;
		sDamage.fAlpha		= 1f;
		sDamage.bDot		= false;
		sDamage.bSkip		= false;
		sDamage.bSkill		= false;
		sDamage.bCritical	= false;
		oTarget.SendMessageUpwards("RecvDamage", sDamage, SendMessageOptions.DontRequireReceiver);
	}

	// Jump Manager Func
	public void SetJumpMove() {
		// Launch speed is sqrt(0.5 × apex × gravity). Example: apex 4 and gravity 10 give about
		// 4.47. The motion is then carried by the CONTROLLER gravity loop.
		m_vVSpeed = Vector3.up * Mathf.Sqrt(0.5f * m_fApex * GameManager.m_fGravity);
		m_eMoveType = EnemyMove.CONTROLLER;
		SetState(EnemyState.JUMP);
	}

	// Side Move Func
	public void SetSideMove(int nMove)
	{
		if (nMove == 0)
			return;
			
		// Resets to the stored facing, then turns to face the side the enemy moves toward.
		// Example: nMove +1 faces along -right.
		transform.rotation = m_qAIDir;
		transform.rotation = Quaternion.LookRotation(transform.right * Mathf.Sign(-nMove));
		m_nTrack += nMove;
		// The move covers 2.4 per lane crossed, and m_nTrack is updated before the move starts.
		m_vMove = transform.forward * 2.4f * Mathf.Abs(nMove);
		m_eMoveType = EnemyMove.CONTROLLER;
		SetState(EnemyState.MOVE);
	}

	// Jump Settings Func
	private void SetJump(Vector3 vSPos, Vector3 vTPos, float fApex, float fATime, float fVibValue, int nSound)
	{
		// Solves a ballistic arc from start to target. g = 2·apex / tᵃ² and vy = √(2·g·apex), and
		// the total time is the later root of fM = vy·t - ½·g·t².
		float fM = vTPos.y - vSPos.y;
		m_fGAccel = 2f * fApex / (fATime * fATime);
		
		// Vector Setting
		m_vMove.y = Mathf.Sqrt(2f * m_fGAccel * fApex);
		// Example: apex 2 and tᵃ 0.5 give g 16 and vy 8. On flat ground (fM 0), T = (16 + 16) / 32
		// = 1 s, twice the apex time.
		m_fTTime = (2f * m_vMove.y +
			Mathf.Sqrt(-2f * m_vMove.y * -2f * m_vMove.y - 4f * m_fGAccel * (2f * fM))) / (2f * m_fGAccel);
		// Horizontal velocity spreads the x and z distance evenly over the whole flight time.
		m_vMove.x = (vTPos.x - vSPos.x) / m_fTTime;
		m_vMove.z = (vTPos.z - vSPos.z) / m_fTTime;
		
		m_fMTime		= 0f;
		m_fApex			= fApex;
		m_fATime		= fATime;
		m_vSPos			= vSPos;
		m_vTPos			= vTPos;
		m_nSound		= nSound;
		m_fVibValue		= fVibValue;
		m_eMoveType		= EnemyMove.TIME;
		SetState(EnemyState.JUMP);
	}

	// Side Jump Func
	public void SetSideJump(float fApex, float fATime, int nMove, int nSound = -1)
	{
		Vector3 vSPos = transform.position;
		// The target is one lane width per step against the right axis, matching SetSideMove. The
		// track index changes before the jump plays, and no shake is used.
		Vector3 vTPos = vSPos + (transform.right * 2.4f * -nMove);
		m_nTrack += nMove;
	
		SetJump(vSPos, vTPos, fApex, fATime, 0f, nSound);
	}

	// Forward Jump Func
	public void SetForwardJump(float fApex, float fATime, float fJump, float fVibValue, int nSound)
	{
		// Jumps fJump units along the current forward direction.
		Vector3 vSPos = transform.position;
		Vector3 vTPos = vSPos + (transform.forward * fJump);

		SetJump(vSPos, vTPos, fApex, fATime, fVibValue, nSound);
	}

	// Get HPValue Func
	public float GetTargetHP()
	{
		// HP as a percentage of maximum. Example: 150 of 200 gives 75.
		return (float)m_nHP / (float)m_nMaxHP * 100f;
	}

	// State Compare Func
	public bool IsState(EnemyState eState)
	{
		return m_eCurState == eState ? true : false;
	}

	// Get Vert Func
	public float GetVert()
	{
		return m_fVert;
	}

	// Get Hori Func
	public float GetHori()
	{
		// Current lateral offset, which starts at 2.4 × track.
		return m_fHori;
	}
}
