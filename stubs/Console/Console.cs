// Stands in for the in-game debug console package: Console, a MonoBehaviour that opens an overlay
// listing the log.
using UnityEngine;

public class Console : MonoBehaviour
{
    public void ShowConsole() { }
}
