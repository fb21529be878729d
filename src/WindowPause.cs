/*
 * Pause window; it adds nothing to Window's reparenting on Awake.
 */
using UnityEngine;

public class WindowPause : Window
{
}
