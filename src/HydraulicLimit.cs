using UnityEngine;

namespace _1EasyParking.Scripts
{
    /// <summary>
    /// Whether the main hydraulic may go down: StruddleController sets it at start, and
    /// MountContainer and TrailerCollision stop or allow the lowering.
    /// </summary>
    public class HydraulicLimit : MonoBehaviour
    {
        public bool mainDown;
    }
}
