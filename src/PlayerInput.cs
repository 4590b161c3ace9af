/*
 * Declares an Enter/Exit enum and a struct bundling movement velocity with four action flags.
 */
using UnityEngine;

public enum RunAt { Enter, Exit}
public struct PlayerInput
{
    public float velocity;
    public bool action;
    public bool actionSwitch;
    public bool actionAccelerate;
    public bool actionJump;
}
