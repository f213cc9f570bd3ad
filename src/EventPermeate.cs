using UnityEngine;

/// <summary>
/// Lets touches on the guide mask reach target1.
/// </summary>
public class EventPermeate : MonoBehaviour
{
    public GameObject target1;
}
