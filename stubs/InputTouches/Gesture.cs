// Stand-in for the Input.Touches plug-in: turns the pointer into its press, release and drag
// events each frame. A press raises the mouse event only, never the touch one as well; a drag
// starts when a held pointer moves and ends one frame after the release.
using UnityEngine;

public class DragInfo
{
    public Vector2 pos;
    public int index;

    public DragInfo(Vector2 pos, int index)
    {
        this.pos = pos;
        this.index = index;
    }
}

public class Gesture
{
    public delegate void Mouse1DownHandler(Vector2 pos);
    public delegate void Mouse1UpHandler(Vector2 pos);
    public delegate void TouchDownHandler(Vector2 pos);
    public delegate void TouchUpHandler(Vector2 pos);
    public delegate void DraggingStartHandler(DragInfo dragInfo);
    public delegate void DraggingHandler(DragInfo dragInfo);
    public delegate void DraggingEndHandler(DragInfo dragInfo);

    public static event Mouse1DownHandler onMouse1DownE;
    public static event Mouse1UpHandler onMouse1UpE;
    public static event TouchDownHandler onTouchDownE;
    public static event TouchUpHandler onTouchUpE;
    public static event DraggingStartHandler onDraggingStartE;
    public static event DraggingHandler onDraggingE;
    public static event DraggingEndHandler onDraggingEndE;

    static Vector2 last;
    static bool dragging, ending;

    static Gesture()
    {
        Engine.beforeUpdate += Detect;
        Engine.onReset += () => dragging = ending = false;
    }

    static void Detect()
    {
        Vector2 pos = Input.pointer;
        if (ending)
        {
            ending = false;
            if (onDraggingEndE != null) Engine.Guard(() => onDraggingEndE(new DragInfo(last, 0)), "onDraggingEndE");
        }
        if (Input.pressedThisFrame)
        {
            last = pos;
            if (onMouse1DownE != null) Engine.Guard(() => onMouse1DownE(pos), "onMouse1DownE");
        }
        else if (Input.held && Vector2.Distance(pos, last) > 0)
        {
            last = pos;
            if (!dragging)
            {
                dragging = true;
                if (onDraggingStartE != null) Engine.Guard(() => onDraggingStartE(new DragInfo(pos, 0)), "onDraggingStartE");
            }
            else if (onDraggingE != null) Engine.Guard(() => onDraggingE(new DragInfo(pos, 0)), "onDraggingE");
        }
        if (Input.releasedThisFrame)
        {
            if (onMouse1UpE != null) Engine.Guard(() => onMouse1UpE(pos), "onMouse1UpE");
            ending = dragging;
            dragging = false;
        }
    }
}
