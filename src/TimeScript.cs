using UnityEngine;

/// <summary>
/// The level timer, enabled when the objective is closed.
/// </summary>
public class TimeScript : MonoBehaviour
{
}
