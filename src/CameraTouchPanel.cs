/*
 * Turns drags on a UI panel into a 2D force that other code can read through DragForce. Each drag
 * adds to the force, scaled by screen size, and Update decays it every frame. IsDragging tracks
 * whether a pointer is pressed on the panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraTouchPanel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public bool IsDragging { get; protected set; }

    public bool InvertX;
    public bool InvertY;
    public float drag = 50.0f;
    public float multiplier = 10.0f;

    public Vector2 DragForce
    {
        get
        {
            return _dragForce;
        }
    }

    protected Vector2 _dragForce = new Vector2();
    /// <summary>
    /// The screen size is read once in Awake and not refreshed later.
    /// </summary>
    float screenHeight;
    float screenWidth;

    public void winning()
    {
        IsDragging = false;
    }

    public virtual void Awake()
    {
        screenHeight = Screen.height;
        screenWidth = Screen.width;
    }

    /// <summary>
    /// For example, a 100 px horizontal drag on a 1000 px wide screen, with multiplier 10 and a
    /// 0.02 s frame, adds 0.1 × 10 × 0.02 = 0.02 to x.
    /// </summary>
    public virtual void OnDrag(PointerEventData eventData)
    {
        Vector2 delta = eventData.delta;

        delta.x = (InvertX == false ? delta.x : -delta.x) / screenWidth;
        delta.y = (InvertY == false ? delta.y : -delta.y) / screenHeight;

        _dragForce += delta * multiplier * Time.deltaTime;
    }



    public virtual void OnPointerDown(PointerEventData eventData)
    {
        IsDragging = true;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        IsDragging = false;
    }

    protected virtual void Update()
    {
        // Exponential decay: with drag 50 and a 0.02 s frame the force loses all of itself, and
        // larger frames lose no more than that.
        _dragForce -= DragForce * Mathf.Clamp01(Time.deltaTime * drag);
    }
}
