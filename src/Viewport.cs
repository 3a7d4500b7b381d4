/*
 * Every frame, and in the editor too, fits this camera's viewport to the screen rectangle that two
 * world markers span in a source camera, and scales the orthographic size with the viewport
 * height.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(Camera))]
public class Viewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
	
    public float fullSize = 1.0f;
	
    private Camera mCam;

    void Start ()
    {
        mCam = camera;
	
        if (sourceCamera == null)
        sourceCamera = Camera.main;
    }
	
    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // With markers at screen (100, 500) and (300, 200) on an 800x600 screen, the rect is x
            // 0.125, y 0.333, width 0.25, height 0.5, which gives a size of 0.5 * fullSize.
            Rect r = new Rect(
                tl.x / Screen.width,
                br.y / Screen.height,
                (br.x - tl.x) / Screen.width,
                (tl.y - br.y) / Screen.height);

            float height = fullSize * r.height;
            if (r != mCam.rect) mCam.rect = r;
            if (mCam.orthographicSize != height) mCam.orthographicSize = height;
        }
    }
}
