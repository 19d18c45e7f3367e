/*
 * Fits this camera's viewport rect to the screen box between two anchors, as seen by a source
 * camera. Its orthographic size follows that box's height, and the camera is switched off while
 * the top-left anchor is inactive.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    // Camera used to project the anchors onto the screen
    public Camera sourceCamera;

    // Top-left and bottom-right anchors define the viewport
    public Transform topLeft;
    public Transform bottomRight;

    public float fullSize = 1f;

    Camera mCam;

    void Start ()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            if (topLeft.gameObject.activeInHierarchy)
            {
                Vector3 a = sourceCamera.WorldToScreenPoint(topLeft.position);
                Vector3 b = sourceCamera.WorldToScreenPoint(bottomRight.position);
                // The values are normalised to 0..1. y is taken from the bottom-right anchor
                // because screen y grows upward.
                Rect r = new Rect(a.x / Screen.width, b.y / Screen.height, (b.x - a.x) / Screen.width, (a.y - b.y) / Screen.height);

                // With fullSize 1 and a box half the screen tall, the size is 0.5.
                float t = fullSize * r.height;

                // Assigns only on change.
                if (r != mCam.rect) mCam.rect = r;
                if (mCam.orthographicSize != t) mCam.orthographicSize = t;
                mCam.enabled = true;
            }
            else mCam.enabled = false;
        }
    }
}
