/*
 * Keeps the gamepads found at Start and hands them out by index to other scripts through the
 * static instance. The list is copied once, so GetGamepad logs a warning and returns null for any
 * index past that snapshot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Input;

public class XboxController : MonoBehaviour
{
    List<Gamepad> gamepads;
    public static XboxController instance;

    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        gamepads = new List<Gamepad>(Gamepad.all);
        foreach (Gamepad gamepad in gamepads)
        {
            Debug.Log(gamepad.name);
        }
    }

    void Update()
    {

    }

    public Gamepad GetGamepad(int num)
    {
        if (num >= gamepads.Count)
        {
            Debug.LogWarning("Controller " + (num + 1).ToString() + " not connected");
            return null;
        }
        return gamepads[num];
    }
}
