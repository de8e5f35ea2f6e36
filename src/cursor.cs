/*
 * Holds cursor textures set in the inspector and swaps the system cursor on request; Start
 * publishes the component as Instance, which reads null until then.
 */
using UnityEngine;
public class cursor : MonoBehaviour {
    private static cursor _instance;
    public static cursor Instance {
        get {
            return _instance;
        }
    }
    public Texture2D normalCursor;
    public Texture2D npcCursor;
    public Texture2D attackCursor;
    public Texture2D pickCursor;
    public Texture2D aimCursor;
    void Start () {
        _instance = this;
    }
    public void SetCursorNormal () {
        // Vector2.zero puts the hotspot at the texture's top-left corner.
        Cursor.SetCursor (normalCursor, Vector2.zero, CursorMode.Auto);

    }
    public void SetCursorAim () {
        Cursor.SetCursor (aimCursor, Vector2.zero, CursorMode.Auto);
    }
    public void SetCursorNpc () {
        Cursor.SetCursor (npcCursor, Vector2.zero, CursorMode.Auto);
    }
    public void SetCursorAtk () {
        Cursor.SetCursor (attackCursor, Vector2.zero, CursorMode.Auto);
    }
    public void SetCursorPick () {
        Cursor.SetCursor (pickCursor, Vector2.zero, CursorMode.Auto);
    }
    void Update () {

        // On a left-button press the calls run in order, so the normal cursor is the one left set.
        if (Input.GetMouseButtonDown (0)) {
            SetCursorAtk ();
            Cursor.SetCursor (attackCursor, Vector2.zero, CursorMode.Auto);
            SetCursorNormal ();
        }
    }

}
