/*
 * Relays the player's trigger contacts on an enemy's child collider to the right receivers. Awake
 * finds the nearest ancestor tagged "Enemy". The collider's own tag decides whether the player is
 * bounced, damaged, or bounced only from above. After any player contact, the root's "Foothold"
 * child is switched off.
 */
using UnityEngine;

public class EnemyCollider : MonoBehaviour
{
    private Transform m_tRoot;

    public EnemyCollider()
    {

    }

    void Awake()
    {
        // Climbs one parent per pass and never tests this object's own tag. The search ends at the
        // first ancestor tagged "Enemy", or leaves m_tRoot null when there is none.
        m_tRoot = transform;
        do
        {
            if ((m_tRoot = m_tRoot.parent) == null) break;
        }
        while (m_tRoot.CompareTag("Enemy") != true);
    }

    void OnTriggerEnter(Collider cCollider)
    {
        if (cCollider.gameObject.CompareTag("Player") == true)
        {
	        if (gameObject.CompareTag("JumpEnemy"))
	        {
				// Measures the angle between the line from this collider to the player and the
				// player's up axis. Under 75 degrees means the player is above, so it bounces;
				// otherwise it takes damage.
				if (Vector3.Angle(cCollider.transform.position-gameObject.transform.position ,cCollider.transform.up) < 75.0f)
				{
					cCollider.SendMessageUpwards("ActJump", 1.0f, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					gameObject.SendMessageUpwards("SendDamage", cCollider.gameObject, SendMessageOptions.DontRequireReceiver);
				}
			}
			else if (gameObject.CompareTag("JumpZone"))
			{
				if (Vector3.Angle(cCollider.transform.position-gameObject.transform.position ,cCollider.transform.up) < 75.0f)
				{
					cCollider.SendMessageUpwards("ActJump", 1.0f, SendMessageOptions.DontRequireReceiver);
				}
			}
			else
			{
                gameObject.SendMessageUpwards("SendDamage", cCollider.gameObject, SendMessageOptions.DontRequireReceiver);
            }
            
            // Runs for every player contact, whichever tag branch was taken above.
            if (m_tRoot.FindChild("Foothold") != null)
            {
                m_tRoot.FindChild("Foothold").gameObject.SetActive(false);
            }

        }
    }

    public bool IsBuff(EnemyBuff eBuff)
    {
        Enemy sEnemy = null;
        // Returns false when the root has no Enemy component; otherwise it returns the root
        // enemy's own buff answer.
        if ((sEnemy = m_tRoot.GetComponent<Enemy>()) == null)
        {
            return false;
        }

        return sEnemy.IsBuff(eBuff);
    }
}
