/*
 * Global development-mode flag; false until something assigns it.
 */
using UnityEngine;
public static class GameDevelop
{
    public static bool IsDevelop { get; set; }
    static GameDevelop()
    {
    }
}
