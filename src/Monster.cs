using UnityEngine;

/// <summary>
/// The player's monster; friends and enemies find it by the Monster tag.
/// </summary>
public class Monster : Target {
}
