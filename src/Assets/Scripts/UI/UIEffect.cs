/*
 * Each time the object is enabled, moves every ParticleSystem under m_root onto the Effect layer;
 * m_root falls back to this object if unset.
 */
using UnityEngine;

public class UIEffect : MonoBehaviour 
{
	public GameObject m_root; 
	public void OnEnable()
	{
		SetLayer();
	}
	
	public void SetLayer()
	{
		//ルートオブジェクトを指定してない場合は自分
		if(null == m_root)
		{
			m_root = this.gameObject;
		}
		
		// The root's own ParticleSystem is included, and inactive children are skipped by default.
		ParticleSystem[] psList = m_root.GetComponentsInChildren<ParticleSystem>();	//全部取得
		for(int ii = 0;ii< psList.Length;ii++)
		{
			psList[ii].gameObject.layer =LayerMask.NameToLayer("Effect");	//レンダリングタイミングをUI上に表示されるように設定
		} 
	}
}
