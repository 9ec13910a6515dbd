/*
 * Keyboard and tilt input for steering. Update keeps a held flag for each of four keys, set on key
 * down and cleared on key up, so the arrows and A/D act as two pairs. The static Instance points
 * at the most recent object to run Awake. InputAccelerationX turns this into a steer value, while
 * GetAnyTouch reports a Return press on this frame.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{

    private static InputManager instance;

    private bool buttonRightPressed;
    private bool buttonLeftPressed;

    private bool ALTbuttonRightPressed;
    private bool ALTbuttonLeftPressed;

    readonly KeyCode buttonRight = KeyCode.RightArrow;
    readonly KeyCode buttonLeft = KeyCode.LeftArrow;

    readonly KeyCode ALTbuttonRight = KeyCode.D;
    readonly KeyCode ALTbuttonLeft = KeyCode.A;

    public static InputManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // Each new InputManager replaces the previous one as Instance.
        instance = this;
        buttonLeftPressed = false;
        buttonRightPressed = false;
    }

    void Update()
    {
        if (!buttonLeftPressed)
        {
            // Key down latches the flag and key up clears it, so the flag stays true while the key
            // is held.
            if (Input.GetKeyDown(buttonLeft))
            {
                buttonLeftPressed = true;
            }
        }
        else
        {
            if (Input.GetKeyUp(buttonLeft))
            {
                buttonLeftPressed = false;
            }
        }

        if (!buttonRightPressed)
        {
            if (Input.GetKeyDown(buttonRight))
            {
                buttonRightPressed = true;
            }
        }
        else
        {
            if (Input.GetKeyUp(buttonRight))
            {
                buttonRightPressed = false;
            }
        }

        if (!ALTbuttonLeftPressed)
        {
            if (Input.GetKeyDown(ALTbuttonLeft))
            {
                ALTbuttonLeftPressed = true;
            }
        }
        else
        {
            if (Input.GetKeyUp(ALTbuttonLeft))
            {
                ALTbuttonLeftPressed = false;
            }
        }

        if (!ALTbuttonRightPressed)
        {
            if (Input.GetKeyDown(ALTbuttonRight))
            {
                ALTbuttonRightPressed = true;
            }
        }
        else
        {
            if (Input.GetKeyUp(ALTbuttonRight))
            {
                ALTbuttonRightPressed = false;
            }
        }

    }

    public bool GetAnyTouch()
    {
        // True only on the frame Return goes down, not while it is held.
        return Input.GetKeyDown(KeyCode.Return);
    }

    public bool GetLeftPressed()
    {
        return buttonLeftPressed || ALTbuttonLeftPressed;
    }

    public bool GetRightPressed()
    {
        return buttonRightPressed || ALTbuttonRightPressed;
    }

    public float InputAccelerationX()
    {
        // Mobile uses the raw tilt; elsewhere keys give a fixed plus or minus 0.5, and the
        // left keys win if both are held.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
            return Input.acceleration.x;
        }
        else
        {
            if (GetLeftPressed())
            {
                return -0.5f;
            }
            else if (GetRightPressed())
            {
                return 0.5f;
            }
            else
            {
                return 0f;
            }
        }
    }
}
