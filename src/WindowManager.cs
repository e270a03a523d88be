using System;
using UnityEngine;

public static class WindowManager
{
	/// <summary>
	/// Instantiates the prefab Resources/Windows/name, inits and shows it. The callback runs when
	/// the window is hidden.
	/// </summary>
	public static void show_window(EGameWindow window, object init_params, EventHandler callback)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Windows/" + window));
		WindowBase wnd = go.GetComponent<WindowBase>();
		wnd.on_hide = callback;
		wnd.Init(init_params);
		wnd.OnWindowShow();
	}
}
