// Stand-ins for the physics assets that are not here: the third-person controller's joystick, the
// bike's input hub and the car controller. They hold the values the scripts set and read.
using UnityEngine;

namespace Invector.vCharacterController
{
    public class InvectorJoystick : MonoBehaviour
    {
        public bool stopMovement;
    }
}

public class controlHub : MonoBehaviour
{
    public float Vertical, Horizontal;
    public bool rearBrakeOn, inStunt, crashed;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
}
