/*
 * An Obstacle whose material is loaded from Resources by m_nNum as two digits, so 3 loads
 * PuzzleBox03. Its destruction effect copies that material onto the effect's particles.
 */
using System.Text;
using UnityEngine;

public class PuzzleBox : Obstacle {
	// Use this for initialization
	public override void Awake () {
		base.Awake();
	}
	
	public override void RecvInit(Obj sObj){
		base.RecvInit(sObj);
        
        if(m_nNum>0){
			StringBuilder oName = new StringBuilder("Model/Obstacles/Materials/PuzzleBox");
			Material oMaterial = Resources.Load(oName.Append(m_nNum.ToString("0#")).ToString(), typeof(Material)) as Material;

			if(oMaterial != null){
				transform.renderer.material = oMaterial;
			}
        }
	}

	public override bool Effect(){
		GameObject oEffect = null;

		oEffect = Instantiate(GameManager.m_oEffectList[8], transform.position, transform.rotation) as GameObject;
		if(oEffect != null){
			// Effect list entry 8 needs a child named paticle with a ParticleSystem.
			oEffect.transform.FindChild("paticle").particleSystem.renderer.material = transform.renderer.material;
			return true;
		}

		return false;
	}
}
