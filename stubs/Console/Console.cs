// Stands in for the in-game debug console package: Console, a MonoBehaviour that opens an overlay
// listing the log.
using UnityEngine;

public class Console : MonoBehaviour
{
    /// <summary>True once the console has been opened.</summary>
    public bool IsVisible { get; private set; }

    public void ShowConsole() { IsVisible = true; }
}
