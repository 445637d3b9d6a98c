/*
 * Turns pointer presses and releases into click, long-click and four-way swipe callbacks. Run
 * polls the mouse device and buffers press and release events with their time and position.
 * CheckInputBuf then pairs a press with the next release or, while the press is still held, with
 * the current position. GenerateEvent classifies the pair and removes it from the buffer once a
 * gesture fires. Init sets the listener and clears state.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class XF_SlideController
{
    /// <summary>
    /// Gesture limits: 0.3 seconds and 70 screen pixels.
    /// </summary>
    const float     m_fDuration             = 0.3f;
	const float		m_fDirectionLength		= 70.0f;
	
	private XF_IInputEventListener m_listener;
	
	private List<XF_InputEventInfo> m_inputBuf = new List<XF_InputEventInfo>();
	
	private float fFireTime = 0.0f;
	private float fLength = 0.0f;

    XF_IInputDevice m_inputDevice = new XF_InputMouse();
    /// <summary>
    /// Reused event for a press that is still held; it never enters the buffer.
    /// </summary>
    XF_InputEventInfo curEvent = new XF_InputEventInfo();
	
	public void Init(XF_IInputEventListener listener)
	{
		m_listener = listener;
		
		m_inputBuf.Clear();
		
		fFireTime = 0.0f;
		fLength = 0.0f;
		
		inEvent = null;
		outEvent = null;
		
		fAngle = 0.0f;
	}
	
	public void Run()
	{
		if(m_inputDevice.IsDown())
		{
			XF_InputEventInfo info = new XF_InputEventInfo();
			info.eEvent = XF_InputDef.EState.eS_IN;
			info.fHitTime = Time.time;
			info.pos = m_inputDevice.GetPos();
			
			m_inputBuf.Add(info);
		}
		
        if (m_inputDevice.IsUp())
        {
			XF_InputEventInfo info = new XF_InputEventInfo();
			info.eEvent = XF_InputDef.EState.eS_OUT;
			info.fHitTime = Time.time;
            info.pos = m_inputDevice.GetPos();

			m_inputBuf.Add(info);
		}
		
		if(0<m_inputBuf.Count)
		{
			CheckInputBuf();
		}
	}
	
	XF_InputEventInfo inEvent = null;
	XF_InputEventInfo outEvent = null;
	
	private void CheckInputBuf()
	{
		for(int count=0; count<m_inputBuf.Count; ++count)
		{
			if(m_inputBuf[count].eEvent == XF_InputDef.EState.eS_IN)
			{
				inEvent = m_inputBuf[count];
			}
			else if(m_inputBuf[count].eEvent == XF_InputDef.EState.eS_OUT)
			{
				// A release with no press before it is dropped.
				if(0 == count)
				{
					m_inputBuf.RemoveAt(count);
					return;
				}
				
				outEvent = m_inputBuf[count];
				
				if(null!=inEvent && null!=outEvent)
				{
					break;
				}
			}
		}
		
		if(null == inEvent)
		{
			return;
		}
		
		// Still held, so the press is compared against the current position and a quick drag fires
		// a swipe before release. Example: press at (100,100) at 1.0 s, cursor at (180,100) at 1.2
		// s. That is 0.2 s and 80 px at angle 0, so OnRight fires.
		if(null == outEvent)
		{
			curEvent.eEvent = XF_InputDef.EState.eS_Move;
			curEvent.fHitTime = Time.time;
			curEvent.pos = m_inputDevice.GetPos();
			
			outEvent = curEvent;
		}
		
		GenerateEvent();
	}
	
	private float fAngle = 0.0f;
	
	private void GenerateEvent()
	{
		fFireTime = (outEvent.fHitTime - inEvent.fHitTime);
		fLength = (Vector3.Distance(inEvent.pos, outEvent.pos));
		
		// A press held past 0.3 s, or one that moved only a little, stays buffered until its
		// release decides between click and long click.
		if( fFireTime <= m_fDuration )
		{
			if(m_fDirectionLength <= fLength)
			{
				fAngle = Get2DAngle(inEvent.pos, outEvent.pos);
				
				// Angles are in degrees, counterclockwise from the right with y upward. 45 to 135
				// is up, -45 to 45 is right, -135 to -45 is down, and the rest is left.
				if(45 <= fAngle && fAngle < 135)
				{
					if(null != m_listener)
					{
						m_listener.OnUp();
					}
				}
				else if((0 <= fAngle && fAngle < 45) || (-45 <= fAngle && fAngle <= 0))
				{
					if(null != m_listener)
					{
						m_listener.OnRight();
					}
				}
				else if(-135 <= fAngle && fAngle < -45)
				{
					if(null != m_listener)
					{
						m_listener.OnDown();
					}
				}
				else if((135 <= fAngle && fAngle <= 180) || (-180 <= fAngle && fAngle < -135))
				{
					if(null != m_listener)
					{
						m_listener.OnLeft();
					}
				}
				
				m_inputBuf.Remove(inEvent);
				m_inputBuf.Remove(outEvent);
			}
			else
			{
				if(outEvent.eEvent == XF_InputDef.EState.eS_OUT)
				{
					if(null != m_listener)
					{
						m_listener.OnClick();
					}
					
					m_inputBuf.Remove(inEvent);
					m_inputBuf.Remove(outEvent);
				}
			}
		}
		else
		{
			if(outEvent.eEvent == XF_InputDef.EState.eS_OUT)
			{
				if(null != m_listener)
				{
					m_listener.OnLongClick();
				}
				
				m_inputBuf.Remove(inEvent);
				m_inputBuf.Remove(outEvent);
			}
		}
		
		inEvent = null;
		outEvent = null;
	}
	
	private float Get2DAngle(Vector3 source, Vector3 target)
	{
		float fDiffX = (target.x - source.x);
		float fDiffY = (target.y - source.y);
		
		float fRadian = Mathf.Atan2(fDiffY, fDiffX);

		// Converts the radians from Atan2 to degrees in -180..180; (0,0) to (0,100) gives 90.
		return (fRadian *180f) / Mathf.PI;
	}
}
