// Stand-in for 2D Toolkit's button: a press and a release on its collider, hit-tested through
// its view camera, send its message to its target.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    public GameObject targetObject;
    public string messageName;
    public Camera viewCamera;
    bool pressed;

    bool UnderPointer()
    {
        Camera cam = viewCamera != null ? viewCamera : Camera.main;
        RaycastHit hit;
        return cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.pointer), out hit) && hit.collider.gameObject == gameObject;
    }

    void Update()
    {
        if (Input.pressedThisFrame) pressed = UnderPointer();
        if (!Input.releasedThisFrame || !pressed) return;
        pressed = false;
        if (UnderPointer() && targetObject != null) targetObject.SendMessage(messageName);
    }
}
