/*
 * A string-keyed publish and subscribe system for UI code. SwEvents_void and SwEvents<T> keep a
 * dictionary of delegates for each event name, and Fire calls them with no argument or with one
 * value. SwEventManager is the lazily created shared instance the panels use. A synchronous
 * FireEvent calls listeners at once, while an asynchronous or delayed one is stored as a
 * SwEventInfo with a fire time and a delegate back to the matching store. Queued events are
 * delivered only when Run is called.
 */
using System;
using System.Collections.Generic;

public class SwEventParam<T1, T2>
{
	private T1 m_param1;
	private T2 m_param2;

	public T1 param1
	{
		get
		{
			return m_param1;
		}
		set
		{
			m_param1 = value;
		}
	}

	public T2 param2
	{
		get
		{
			return m_param2;
		}
		set
		{
			m_param2 = value;
		}
	}
}

/// <summary>
/// One queued event: its name, a payload of either kind, the time it may fire and the manager
/// method that will deliver it.
/// </summary>
public class SwEventInfo
{
	private string m_sEvent = string.Empty;
	private object m_obj = null;
	private UnityEngine.Object m_gameObj = null;
	private SwEvent_dg<SwEventInfo> m_dgFire;
	private float m_fFireTime = 0.0f;

	public string sEvent
	{
		get
		{
			return m_sEvent;
		}
		set
		{
			m_sEvent = value;
		}
	}

	public object obj
	{
		get
		{
			return m_obj;
		}
		set
		{
			m_obj = value;
		}
	}

	public UnityEngine.Object gameObj
	{
		get
		{
			return m_gameObj;
		}
		set
		{
			m_gameObj = value;
		}
	}

	public SwEvent_dg<SwEventInfo> dgFire
	{
		get
		{
			return m_dgFire;
		}
		set
		{
			m_dgFire = value;
		}
	}

	public float fFireTime
	{
		get
		{
			return m_fFireTime;
		}
		set
		{
			m_fFireTime = value;
		}
	}

	public void Fire()
	{
		// dgFire must be set before Fire is called; the manager sets it whenever it queues an
		// event.
		this.dgFire(this);
	}
}

public class SwEvents_void
{
	/// <summary>
	/// Each delegate is its own key, so a listener appears at most once per event name.
	/// </summary>
	private Dictionary<string, Dictionary<SwEvent_void, SwEvent_void>> m_dicEvents = new Dictionary<string, Dictionary<SwEvent_void, SwEvent_void>>();

	public void AddListener(string sEvent, SwEvent_void dg)
	{
		Dictionary<SwEvent_void, SwEvent_void> dicDgs = null;
		if(true == m_dicEvents.TryGetValue(sEvent, out dicDgs))
		{
			// Dictionary.Add throws ArgumentException if the same delegate is already registered
			// for this event, e.g. the same method on the same object added twice.
			dicDgs.Add(dg, dg);
		}
		else
		{
			dicDgs = new Dictionary<SwEvent_void, SwEvent_void>();
			dicDgs.Add(dg, dg);
			m_dicEvents.Add(sEvent, dicDgs);
		}
	}

	public void RemoveListener(string sEvent, SwEvent_void dg)
	{
		Dictionary<SwEvent_void, SwEvent_void> dicDgs = null;
		if(true == m_dicEvents.TryGetValue(sEvent, out dicDgs))
		{
			// Removing an unknown event or delegate does nothing, and the inner dictionary stays
			// even when empty.
			dicDgs.Remove(dg);
		}
	}

	public void Fire(string sEvent)
	{
		Dictionary<SwEvent_void, SwEvent_void> dicDgs = null;
		// An event nobody listens to is dropped silently.
		if(true == m_dicEvents.TryGetValue(sEvent, out dicDgs))
		{
			foreach(KeyValuePair<SwEvent_void, SwEvent_void> obj in dicDgs)
			{
				obj.Value();
			}
		}
	}
}

public class SwEvents<T>
{
	private Dictionary<string, Dictionary<SwEvent_dg<T>, SwEvent_dg<T>>> m_dicEvents = new Dictionary<string, Dictionary<SwEvent_dg<T>, SwEvent_dg<T>>>();

	public void AddListener(string sEvent, SwEvent_dg<T> dg)
	{
		Dictionary<SwEvent_dg<T>, SwEvent_dg<T>> dicDgs = null;
		if(true == m_dicEvents.TryGetValue(sEvent, out dicDgs))
		{
			dicDgs.Add(dg, dg);
		}
		else
		{
			dicDgs = new Dictionary<SwEvent_dg<T>, SwEvent_dg<T>>();
			dicDgs.Add(dg, dg);
			m_dicEvents.Add(sEvent, dicDgs);
		}
	}

	public void RemoveListener(string sEvent, SwEvent_dg<T> dg)
	{
		Dictionary<SwEvent_dg<T>, SwEvent_dg<T>> dicDgs = null;
		if(true == m_dicEvents.TryGetValue(sEvent, out dicDgs))
		{
			dicDgs.Remove(dg);
		}
	}

	public void Fire(string sEvent, T _value)
	{
		Dictionary<SwEvent_dg<T>, SwEvent_dg<T>> dicDgs = null;
		if(true == m_dicEvents.TryGetValue(sEvent, out dicDgs))
		{
			foreach(KeyValuePair<SwEvent_dg<T>, SwEvent_dg<T>> obj in dicDgs)
			{
				obj.Value(_value);
			}
		}
	}
}

public class SwEventManager
{
	private static SwEventManager mInstance = null;

	private SwEvents_void m_eventVoid = new SwEvents_void();
	private SwEvents<object> m_eventObj = new SwEvents<object>();
	private SwEvents<UnityEngine.Object> m_eventGameObj = new SwEvents<UnityEngine.Object>();

	private List<SwEventInfo> m_listEvents = new List<SwEventInfo>();

	public static SwEventManager instance
	{
		get
		{
			// Created on first access; all callers share this one instance.
			if(mInstance == null)
			{
				mInstance = new SwEventManager();
			}
			
			return mInstance;
		}
	}



	public void AddListener(string sEvent, SwEvent_void dg)
	{
		this.m_eventVoid.AddListener(sEvent, dg);
	}

	public void AddListener(string sEvent, SwEvent_dg<object> dg)
	{
		// Object listeners are kept apart from void ones, so a void listener never hears a
		// FireEvent that carries a value, and the reverse.
		this.m_eventObj.AddListener(sEvent, dg);
	}

	public void RemoveListener(string sEvent, SwEvent_void dg)
	{
		this.m_eventVoid.RemoveListener(sEvent, dg);
	}

	public void RemoveListener(string sEvent, SwEvent_dg<object> dg)
	{
		this.m_eventObj.RemoveListener(sEvent, dg);
	}

	public void FireEvent(bool bSync, string sEvent)
	{
		if(true == bSync)
		{
			this.m_eventVoid.Fire(sEvent);
		}
		else
		{
			// Queued with fire time 0, so the next Run call delivers it.
			SwEventInfo info = new SwEventInfo();
			info.sEvent     = sEvent;
			info.dgFire     = this.FireVoid;
			this.m_listEvents.Add(info);
		}
	}

	public void FireEvent(bool bSync, string sEvent, object _value)
	{
		if(true == bSync)
		{
			this.m_eventObj.Fire(sEvent, _value);
		}
		else
		{
			SwEventInfo info = new SwEventInfo();
			info.sEvent     = sEvent;
			info.obj        = _value;
			info.dgFire     = this.FireInt;
			this.m_listEvents.Add(info);
		}
	}

	public void FireEventDelay(float fDelaySecond, string sEvent, object _value)
	{
		SwEventInfo info = new SwEventInfo();
		info.sEvent     = sEvent;
		info.obj        = _value;
		info.dgFire     = this.FireInt;
		// The fire time is absolute game time, e.g. a delay of 2 at time 10.5 fires on the first
		// Run at or after 12.5.
		info.fFireTime  = UnityEngine.Time.time + fDelaySecond;
		this.m_listEvents.Add(info);
	}

	public void FireEvent(bool bSync, string sEvent, UnityEngine.Object obj)
	{
		if(true == bSync)
		{
			this.m_eventGameObj.Fire(sEvent, obj);
		}
		else
		{
			SwEventInfo info = new SwEventInfo();
			info.sEvent     = sEvent;
			info.gameObj    = obj;
			info.dgFire     = this.FireObj;
			this.m_listEvents.Add(info);
		}
	}

	private void FireVoid(SwEventInfo info)
	{
		this.m_eventVoid.Fire(info.sEvent);
	}

	private void FireInt(SwEventInfo info)
	{
		this.m_eventObj.Fire(info.sEvent, info.obj);
	}

	private void FireObj(SwEventInfo info)
	{
		this.m_eventGameObj.Fire(info.sEvent, info.gameObj);
	}

	public void Run()
	{
		// event fire
		if(0 < this.m_listEvents.Count)
		{
			for(int i=0; i<this.m_listEvents.Count; i++)
			{
				// Each Run delivers at most one event, the first in the list whose time has come,
				// so several due events take several calls.
				if(this.m_listEvents[i].fFireTime <= UnityEngine.Time.time)
				{
					// The event fires before it is removed, so a listener that queues new events
					// just appends them to the list.
					this.m_listEvents[i].Fire();
					this.m_listEvents.RemoveAt(i);
					break;
				}
			}
		}
	}
}
