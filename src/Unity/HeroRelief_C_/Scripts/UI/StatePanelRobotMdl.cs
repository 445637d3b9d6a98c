/*
 * Shows one robot model at a time and keeps it animating: a one-shot animation, then an idle loop
 * for a random wait, then another one-shot. ShowRobot and ShowAnimation start a one-shot and clear
 * the idle flag. Update watches for the one-shot to end and drives the loop from there.
 */
using System.Collections.Generic;

public class StatePanelRobotMdl : UnityEngine.MonoBehaviour
{
	public enum EType
	{
		eT_Default = 1,
		eT_Test,
	}

	public UnityEngine.GameObject[] m_robotMdl;

	private UnityEngine.GameObject m_curRobotMdl = null;

	private List<string> m_listAnimations = new List<string>();

	private string m_sPlayAniName = "Idle";

	public static string Animation_START = "Start";
	public static string Animation_IDLE = "Idle";

	private float m_fWaitTime;

	private bool m_bIDle;

	private int m_nRobotType;

	public StatePanelRobotMdl.EType m_eType = StatePanelRobotMdl.EType.eT_Default;

	void Awake()
	{
		UnityEngine.GameObject obj = null;

		for(int i=0; i<this.m_robotMdl.Length; i++)
		{
			// Test mode treats the array entries as prefabs, builds each one under this object
			// with a fixed turn, and replaces the entry with its instance.
			if(StatePanelRobotMdl.EType.eT_Test == this.m_eType)
			{
				obj = UnityEngine.Object.Instantiate(this.m_robotMdl[i]) as UnityEngine.GameObject;
				obj.transform.parent = this.gameObject.transform;
				obj.transform.localPosition = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
				obj.transform.localEulerAngles = new UnityEngine.Vector3(0.0f, 320.0f, 0.0f);
				obj.transform.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
				this.m_robotMdl[i] = obj;
			}

			// Each model needs a CharacterController and a child Projector; both are turned off
			// and the model stays hidden until ShowRobot picks it.
			this.m_robotMdl[i].GetComponent<UnityEngine.CharacterController>().enabled = false;
			this.m_robotMdl[i].GetComponentInChildren<UnityEngine.Projector>().enabled = false;
			this.m_robotMdl[i].SetActive(false);
		}

		// This is the only name added, so the random pick in Update always gets Idle.
		this.m_listAnimations.Add(Animation_IDLE);
	}

	public void ShowRobot(int robotType)
	{
		// Type 0 means no robot, and a repeated type keeps the current model and its animation.
		if(0 == robotType)
		{
			return;
		}

		if(this.m_nRobotType == robotType)
		{
			return;
		}

		this.m_nRobotType = robotType;

		if(null != this.m_curRobotMdl)
		{
			this.m_curRobotMdl.SetActive(false);
		}

		// Robot types are 1-based, so type 3 shows m_robotMdl[2].
		this.m_curRobotMdl = this.m_robotMdl[this.m_nRobotType-1];
		this.m_curRobotMdl.SetActive(true);

		this.m_bIDle = false;
		this.m_sPlayAniName = StatePanelRobotMdl.Animation_START;
		this.m_curRobotMdl.GetComponent<UnityEngine.Animation>().wrapMode = UnityEngine.WrapMode.Once;
		this.m_curRobotMdl.GetComponent<UnityEngine.Animation>().Play(this.m_sPlayAniName);
	}

	public void ShowAnimation(string ani)
	{
		if(null != this.m_curRobotMdl)
		{
			this.m_bIDle = false;
			this.m_sPlayAniName = ani;
			this.m_curRobotMdl.GetComponent<UnityEngine.Animation>().wrapMode = UnityEngine.WrapMode.Once;
			this.m_curRobotMdl.GetComponent<UnityEngine.Animation>().Play(this.m_sPlayAniName);
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Nothing runs until ShowRobot has set a type, since m_curRobotMdl is null before then.
		if(0 == this.m_nRobotType)
		{
			return;
		}

		if(true == this.m_bIDle)
		{
			this.m_fWaitTime -= UnityEngine.Time.deltaTime;
			if(this.m_fWaitTime < 0)
			{
				this.m_bIDle = false;
				// After the wait, a name is picked at random and blended in once.
				this.m_sPlayAniName = this.m_listAnimations[UnityEngine.Random.Range(0, this.m_listAnimations.Count)];
				this.m_curRobotMdl.GetComponent<UnityEngine.Animation>().wrapMode = UnityEngine.WrapMode.Once;
				this.m_curRobotMdl.GetComponent<UnityEngine.Animation>().Blend(this.m_sPlayAniName);
			}
		}
		else
		{
			if(false == this.m_curRobotMdl.GetComponent<UnityEngine.Animation>().IsPlaying(this.m_sPlayAniName))
			{
				this.m_bIDle = true;
				// The int overload of Range excludes 10, so the idle wait is 5 to 9 whole seconds.
				this.m_fWaitTime = UnityEngine.Random.Range(5, 10);	
				this.m_curRobotMdl.GetComponent<UnityEngine.Animation>().wrapMode = UnityEngine.WrapMode.Loop;
				this.m_curRobotMdl.GetComponent<UnityEngine.Animation>().Blend(StatePanelRobotMdl.Animation_IDLE);
			}
		}
	}
}
