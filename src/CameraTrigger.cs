/*
 * A trigger zone that, when an object tagged Player enters it, tells the shared CameraController
 * to zoom, glide to a target point or shake, according to the flags set on it.
 */
using UnityEngine;

public class CameraTrigger : MonoBehaviour
{
    public bool zoomCamera;
    public float zoomTarget;
    public float zoomSpeed;
    
    public bool moveCamera;
    public Transform objectAsTargetPosition;
    public Vector2 manualTargetPosition;
    public float timeToGetToTarget;
    private bool useTransformForTarget;

    public bool shakeCamera;
    public float shakeStrength;
    public float shakeReductionPerFrame;

    bool triggered;

    void Awake()
    {
        // Decided once in Awake, so a target transform assigned later is not used.
        if(objectAsTargetPosition != null)
        {
            useTransformForTarget = true;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "Player")
        {
            // All actions are skipped while triggered is true.
            if(!triggered)
            {
                triggered = true;

                if(zoomCamera)
                {
                    CameraController.manager.ZoomCameraTo(zoomTarget, zoomSpeed);
                }

                if(moveCamera)
                {
                    if(useTransformForTarget)
                    {
                        CameraController.manager.SetNonPlayerTarget(objectAsTargetPosition.position, timeToGetToTarget);
                    }
                    else // manual position
                    {
                        // The Vector2 converts to a Vector3 with z 0; SetNonPlayerTarget keeps the
                        // camera's own z anyway.
                        CameraController.manager.SetNonPlayerTarget(manualTargetPosition, timeToGetToTarget);
                    }
                } 

                if(shakeCamera)
                {
                    CameraController.manager.ShakeCamera(shakeStrength, shakeReductionPerFrame);
                }
            }
        }
    }
}
