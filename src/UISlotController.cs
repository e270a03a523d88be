using System;
using UnityEngine;

/// <summary>
/// The slot machine of the slots screen: spins and stops, and its symbol animation atlases.
/// </summary>
public class UISlotController : MonoBehaviour
{
	public static UISlotController instance;

	public static event Action OnSpinEvent;
	public static event Action OnStopEvent;
	public static event Action OnSpinCancelEvent;

	public UIAtlas bonusAtlas;
	public UIAtlas scatAtlas;
	public UIAtlas wildAtlas;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		foreach (AnimationInfo info in ResourcesManager.instance.animations)
		{
			info.SetAtlas();
		}
	}

	public void Spin()
	{
		if (OnSpinEvent != null)
		{
			OnSpinEvent();
		}
		SpinCounter.AddSpin();
	}

	public void Stop()
	{
		if (OnStopEvent != null)
		{
			OnStopEvent();
		}
	}
}
