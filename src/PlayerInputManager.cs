using UnityEngine;

/// <summary>
/// Fills one PlayerInput a frame from the keys: left and right arrows move, space kicks, up jumps,
/// down switches gravity and right, held, accelerates.
/// </summary>
public class PlayerInputManager : MonoBehaviour
{
    private static PlayerInputManager instance;
    public static PlayerInputManager Instance { get { return instance; } }

    public PlayerInput input;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        input.velocity = Input.GetAxisRaw("Horizontal");
        input.action = Input.GetKeyDown("space");
        input.actionJump = Input.GetKeyDown("up");
        input.actionSwitch = Input.GetKeyDown("down");
        input.actionAccelerate = Input.GetKey("right");
    }
}
