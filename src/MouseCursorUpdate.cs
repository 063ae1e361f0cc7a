/*
 * Chooses the mouse cursor each frame. Outside a match or over UI it is the system default.
 * Otherwise it is a red crosshair when a 1.2-radius sphere cast from the pointer hits a target
 * layer within 100 units, and a plain crosshair if not.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseCursorUpdate : MonoBehaviour {
    public Texture2D miraCursor;
    public Texture2D miraVermelhaCursor;
    public LayerMask targets;

    void Start() {
    }

    void Update() {
        if (MatchController.instance != null) {
            if (!EventSystem.current.IsPointerOverGameObject()) {
                if (Physics.SphereCast(Camera.main.ScreenPointToRay(Input.mousePosition), 1.2f, 100f, targets)) {
                    Cursor.SetCursor(miraVermelhaCursor, Vector2.zero, CursorMode.Auto);
                } else {
                    Cursor.SetCursor(miraCursor, Vector2.zero, CursorMode.Auto);
                }
            } else {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
        } else {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }
}
