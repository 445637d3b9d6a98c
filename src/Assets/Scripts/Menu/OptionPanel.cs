/*
 * Option menu panel that keeps every Panel base behavior; each override only forwards to the base.
 */
using UnityEngine;

public class OptionPanel : Panel
{
	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	protected override void OnPanelEnable()
	{
		base.OnPanelEnable();
	}

    protected override void OnPanelDisable()
    {
        base.OnPanelDisable();
    }
}
