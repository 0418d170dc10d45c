// Stand-in for the Realistic Car Controller plug-in: the car controller keeps the inputs that the
// scripts set, with no physics, and the mobile buttons switch between steering and buttons.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
    public bool repairNow;
    public float handbrakeInput;
}

public class RCC_MobileButtons : MonoBehaviour
{
    /// <summary>Shows the steering wheel or the buttons, as StaticVariables.mControlState says.</summary>
    public void ControlsSet()
    {
        Debug.Log("[controls] " + StaticVariables.mControlState);
        InGameUIHandler.Instance.ChangeImage();
    }

    public void ChangeControls()
    {
        StaticVariables.mControlState = StaticVariables.mControlState == eCONTROLS.Steering ? eCONTROLS.Button : eCONTROLS.Steering;
        ControlsSet();
    }
}
