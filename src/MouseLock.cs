/*
 * Keeps a static locked flag and applies it to the cursor. Locking hides the cursor and sets
 * CursorLockMode.Locked, and unlocking shows it and frees it.
 */
using UnityEngine;

public static class MouseLock
{
    private static bool mouseLocked;

    public static bool MouseLocked
    {
        get { return mouseLocked; }
        set
        {
            mouseLocked = value;
            Cursor.visible = !value;

            if (Cursor.visible)
            {
                Cursor.lockState = CursorLockMode.None;
            }
            else
            {
                Cursor.lockState = CursorLockMode.Locked;
            }
        }
    }
}
