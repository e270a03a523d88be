/*
 * Disables a spin button's collider and greys its child widgets when a spin starts, then restores
 * them when the spin stops or is cancelled. While the free-spin count is above zero, or auto-spin
 * mode is on, unlocking is refused if the matching option is set. Static events subscribed in
 * Awake drive this and are removed in OnDestroy.
 */
using UnityEngine;

public class UISpinButtonLocker : MonoBehaviour {
	public bool includeLabels;

	public BoxCollider _collider;

	public bool lock_on_free_spins = false;
	public bool lock_on_auto_spins = false;

	private bool is_locked = false;

	private bool is_locked_free_spins = false;
	private bool is_locked_auto_spins = false;

	private UIWidget[] widgets = new UIWidget [0];

	private void Awake() {
		Player.onFreeSpinCountChanged += OnFreeSpin;

		UISlotController.OnSpinEvent += Lock;
		UISlotController.OnStopEvent += Unlock;
		UISlotController.OnSpinCancelEvent += Unlock;

		UIAutoSpinButton.OnAutoSpinModeEvent += OnAutoSpin;

		if (_collider == null) {
			_collider = gameObject.GetComponent<BoxCollider>();
		}

		// Widgets are gathered once here, so children added later are never recolored.
		widgets = gameObject.GetComponentsInChildren<UIWidget>();

	}

	private void OnFreeSpin( int count) {
		bool locked = count > 0;

		if( !lock_on_free_spins) {
			return;
		}

		// When the count drops to zero this flag clears first, letting the following unlock pass
		// the free-spin guard.
		is_locked_free_spins = locked;
		LockWidgets( locked);
	}

	private void OnAutoSpin( bool autoSpin) {
		if( lock_on_auto_spins) {
			// Only records the mode; the block takes effect on the next unlock attempt.
			is_locked_auto_spins = autoSpin;
		}
	}

	private void Lock() {
		LockWidgets( true);
	}

	private void Unlock() {
		LockWidgets( false);
	}

	private void LockWidgets( bool _lock) {
		//  Si el botón de spin está bloqueado por spins automáticos...
		if( lock_on_auto_spins && is_locked_auto_spins && !_lock) {
			return;
		}

		//  Si el botón de spin está bloqueado por free spins...
		if( lock_on_free_spins && !_lock && is_locked_free_spins) {
			return;
		}

		//  Si el estado del botón no cambia...
		if(( _lock && is_locked) || ( !_lock && !is_locked)) {
			return;
		}

		is_locked = _lock;

		if (_collider != null) {
			_collider.enabled = !_lock;
		}

		for (int i = 0; i < widgets.Length; i++) {
			if (!includeLabels && widgets[i] is UILabel) {
				continue;
			} else {
				// Only gray or white widgets are recolored, so other tints are left untouched.
				if (widgets[i].color.Equals(Color.gray) || widgets[i].color.Equals(Color.white)) {
					widgets[i].color = _lock?Color.gray:Color.white;
				}
			}
		}
	}

	private void OnDestroy() {
		Player.onFreeSpinCountChanged -= OnFreeSpin;

		UISlotController.OnSpinEvent -= Lock;
		UISlotController.OnStopEvent -= Unlock;
		UISlotController.OnSpinCancelEvent -= Unlock;

		UIAutoSpinButton.OnAutoSpinModeEvent -= OnAutoSpin;

	}
}
