/*
 * Sets one active state on a GameObject and all its descendants, parent first.
 */
using UnityEngine;

public static class TransformTools
{
	public static void SetActiveRecursively(GameObject go, bool state)
	{
		go.SetActive(state);
		foreach (Transform child in go.transform)
		{
			SetActiveRecursively(child.gameObject, state);
		}
	}
}
