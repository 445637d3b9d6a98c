/*
 * Estimates frame rate every quarter second and turns touches into swipe directions and single or
 * double taps, writing each event to the attached GUIText. Update keeps its state in fields across
 * frames: an anchor position, a swipe flag, and a tap count with a countdown.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
	float m_fFPS = 0.0f;
	float m_fFrame = 0;
	float m_fUpdate = 0;
	float m_fMaxFPS = 0.0f;
	float m_fMinFPS = 0.0f;
	bool m_bMoved = false;

	bool m_bTouch = false;
	Vector2 m_vTouchPos = Vector2.zero;
	int m_nTouch = 0;
	float m_fTouch = 0;

	float m_fTime = 0;

	void Start()
	{
	}

	void Update()
	{
		m_fFrame++;

		// The first call only opens the window, so max and min skip its partial count.
		if (m_fUpdate == 0) {
			m_fUpdate = Time.time + 0.25f;
			// Frames per 0.25-second window times four gives frames per second, e.g. 15 frames
			// yields 60.
			m_fFPS = m_fFrame * 4;
			m_fFrame = 0;
		} else if (Time.time > m_fUpdate) {
			m_fUpdate = Time.time + 0.25f;

			m_fFPS = m_fFrame * 4;
			m_fFrame = 0;

			if (m_fMaxFPS < m_fFPS)
				m_fMaxFPS = m_fFPS;
			
			// Zero marks the minimum as not yet set.
			if (m_fMinFPS > m_fFPS || m_fMinFPS == 0)
				m_fMinFPS = m_fFPS; 
		}

		if (m_fTouch != 0 && m_nTouch != 0)
			m_fTouch -= Time.deltaTime;

		if (m_fTime > 0) {
			m_fTime -= Time.deltaTime;

			if (m_fTime < 0)
				m_fTime = 0;
		}

		for (int i=0; i<Input.touchCount; i++) {
			Touch theTouch = Input.GetTouch(i);

			if (theTouch.phase == TouchPhase.Began) {
				m_vTouchPos = theTouch.position;
				m_bTouch = false;
				m_bMoved = false;
				guiText.text = string.Empty;
				guiText.text = "Began : m_fTime = " + m_fTime + " m_vTouchPos = " + m_vTouchPos + " m_bTouch = " + m_bTouch + "\n";
			} else if (theTouch.phase == TouchPhase.Moved) {
				// Returns from Update, so later touches and the tap timeout check wait for the
				// next frame.
				if (m_bTouch) // [Jump] or [Move] But not two groups all,
					return;

				// A drag logs and then discards a pending tap.
				if (m_fTouch != 0 && m_nTouch != 0) {
					guiText.text += "Ended : m_nTouch = " + m_nTouch + "\n";
					m_nTouch = 0;
					m_fTouch = 0;
				}

				Vector2 distance = theTouch.position - m_vTouchPos;

				// 625 is 25 squared, avoiding a square root.
				if (distance.sqrMagnitude > 625.0f) // greater than 25 pixels
				{
					// A drag of (0, 30) from the anchor gives 90 degrees, a jump.
					float fAng = Mathf.Atan2( theTouch.position.y - m_vTouchPos.y, 
					                          theTouch.position.x - m_vTouchPos.x ) * Mathf.Rad2Deg;

					if (Mathf.Abs(fAng) <= 45) { // [-45, 45] => Right Key
						guiText.text += "Moved : Right  Key fAng = " + fAng + "\n";
					} else if (Mathf.Abs(fAng) >= 135) { // [~-135] || [+135~] => Left Key
						guiText.text += "Moved : Left   Key fAng = " + fAng + "\n";
					} else if (fAng >= 0) { // [+45~+135] => UP/JUMP Key
						guiText.text += "Moved : Jump   Key fAng = " + fAng + "\n";
					} else { // [-135~-45] => Down/SIT/Attack Key
						guiText.text += "Moved : Attack Key fAng = " + fAng + "\n";
					}

					m_bTouch = true;
					m_bMoved = true;
				}
			} else if (theTouch.phase == TouchPhase.Stationary) {
				m_vTouchPos = theTouch.position;
				m_bTouch = false;
				guiText.text += "Stationary : m_vTouchPos = " + m_vTouchPos + " m_bTouch = " + m_bTouch + "\n";
			} else if (theTouch.phase == TouchPhase.Ended) {
				guiText.text += "Ended : m_fTime = " + m_fTime + "\n";

				if (m_bMoved == false) {
					// A second tap before the 0.3-second window runs out counts two and ends the
					// sequence; otherwise the window opens.
					if (m_fTouch > 0) { // Previous tap is within "m_fTouch = 0.3f"
						m_nTouch++;
						guiText.text += "Ended : m_nTouch = " + m_nTouch + "\n";
						m_nTouch = 0;
						m_fTouch = 0;
					} else {
						m_nTouch = 1;
						m_fTouch = 0.3f;
					}
				}

				// A zero position marks no finger down, which the timeout below checks.
				m_vTouchPos = Vector2.zero;
				m_bTouch = false;
				m_bMoved = false;
				m_fTime = 0.5f;
				guiText.text += "Ended : m_fTime = " + m_fTime + " m_vTouchPos = " + m_vTouchPos + " m_bTouch = " + m_bTouch + "\n";
			}
		}

		// A lone tap is reported once about 0.15 seconds pass with no second tap.
		if (m_nTouch != 0 && m_fTouch <= 0.15f && m_vTouchPos == Vector2.zero) {
			guiText.text += "Ended : m_nTouch = " + m_nTouch + "\n";
			m_nTouch = 0;
			m_fTouch = 0;
		}
	}
}
