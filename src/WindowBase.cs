using System;
using UnityEngine;

/// <summary>
/// A window over the screen, with a shadow behind it.
/// </summary>
public abstract class WindowBase : MonoBehaviour
{
	public UIWidget shadow;

	internal EventHandler on_hide;

	protected virtual float get_shadow_alfa()
	{
		return 0.7f;
	}

	public abstract EGameWindow GetWindowType();

	public abstract void Init(object init_params);

	public virtual void OnWindowShow()
	{
		shadow.color = new Color(0f, 0f, 0f, get_shadow_alfa());
	}

	public virtual void hide()
	{
		if (on_hide != null)
		{
			on_hide(this, EventArgs.Empty);
		}
		Destroy(gameObject);
	}
}
