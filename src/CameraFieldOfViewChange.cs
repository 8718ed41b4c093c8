/*
 * Eases the camera's field of view toward a target. Nitro code calls SmoothChangeFov to set the
 * target and Reset to restore the value captured in Start. Static exposes the instance to other
 * scripts.
 */
using UnityEngine;

public class CameraFieldOfViewChange : MonoBehaviour
{

    Camera thisCamera;

    public float SpeedtoChange;
    public float targetFiledOfViewValue = 90;
    float originalFOV;
    float incrementCount;


    public static CameraFieldOfViewChange Static;
    void Start()
    {
        Static = this;
        thisCamera = GetComponent<Camera>();
        originalFOV = thisCamera.fieldOfView;
        targetFiledOfViewValue = originalFOV;
    }

    public void Reset()
    {
        targetFiledOfViewValue = originalFOV;
    }
    public void SmoothChangeFov(float target)
    {
        targetFiledOfViewValue = target;
    }
    void Update()
    {
        incrementCount = SpeedtoChange * Time.deltaTime;
        if (thisCamera.fieldOfView != targetFiledOfViewValue)
        {
            incrementCount = SpeedtoChange * Time.deltaTime;
            // Lerp closes a fixed share of the remaining gap each frame. With SpeedtoChange 2 at
            // 60 frames per second, that is about 3.3%, so the change slows as it nears the
            // target.
            thisCamera.fieldOfView = Mathf.Lerp(thisCamera.fieldOfView, targetFiledOfViewValue, incrementCount);
        }
    }

}
