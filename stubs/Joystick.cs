// Stands in for the on-screen joystick asset (Joystick, VariableJoystick) used by the joystick scripts.
// A plain stand-in, written from its callers; screen position of a rect = sum of the anchoredPositions up its chain.
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float HandleRange = 1;

    [SerializeField] protected RectTransform background = null;
    [SerializeField] private RectTransform handle = null;

    private Vector2 input = Vector2.zero;

    public float Horizontal
    {
        get { return input.x; }
    }

    public float Vertical
    {
        get { return input.y; }
    }

    protected virtual void Start()
    {
        handle.anchoredPosition = Vector2.zero;
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 radius = background.sizeDelta / 2;
        Vector2 offset = eventData.position - ScreenPosition(background);
        // Computed before HandleInput, which may move the background.
        input = new Vector2(radius.x != 0 ? offset.x / radius.x : 0, radius.y != 0 ? offset.y / radius.y : 0);
        HandleInput(input.magnitude, input.normalized, radius, null);
    }

    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude > 1)
        {
            input = normalised;
        }
        handle.anchoredPosition = input * radius * HandleRange;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
        handle.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// A screen point in the coordinates of the background's parent.
    /// </summary>
    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition)
    {
        return screenPosition - ScreenPosition(background.parent as RectTransform);
    }

    // Sum of the anchoredPositions of the rect and of its RectTransform ancestors; zero for null.
    private static Vector2 ScreenPosition(RectTransform rect)
    {
        Vector2 position = Vector2.zero;
        while (rect != null)
        {
            position += rect.anchoredPosition;
            rect = rect.parent as RectTransform;
        }
        return position;
    }
}

public class VariableJoystick : Joystick
{
}
