/*
 * An empty CustomGUIComponent subclass that adds no fields or behavior.
 */
using UnityEngine;

public class NotificationManager : CustomGUIComponent 
{
}
