using UnityEngine;

/// <summary>
/// The boot adds this component; nothing calls it.
/// </summary>
public class CustomAdDownloader : MonoBehaviour
{
}
