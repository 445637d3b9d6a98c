using UnityEngine;

/// <summary>
/// Shows a damage number and destroys itself one second after Start.
/// </summary>
public class DamageEffect : MonoBehaviour {
	[SerializeField]
	UILabel m_valueLbl;
	
	float m_fEndTime;
	float m_fCurTime;
	// Use this for initialization
	void Start () {
		m_fCurTime = 0;
		m_fEndTime = 1;
	}
	
	// Update is called once per frame
	void Update () {
		// An end time of zero or less keeps the label forever.
		if(m_fEndTime <= 0){
			return;
		}
		
		if((m_fCurTime+=Time.deltaTime) >= m_fEndTime){
			GameObject.Destroy(gameObject);
		}
	}
	
	public void SetValue(int value){
		m_valueLbl.text = value.ToString();
	}
}
