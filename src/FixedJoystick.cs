/*
 * A Joystick with no overrides, so the base behaviour applies unchanged.
 */
using UnityEngine;

public class FixedJoystick : Joystick { }
