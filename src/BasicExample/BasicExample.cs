/*
 * Rotates the object about world axes at 500 degrees per second times the active InControl
 * device's left stick values. It colors its material halfway between red or white (Action1) and
 * green or white (Action2).
 */
using UnityEngine;

namespace BasicExample {
public class BasicExample : MonoBehaviour {
    // Update is called once per frame
    private void Update() {
        var inputDevice = InControl.InputManager.ActiveDevice;

        transform.Rotate(Vector3.down, 500.0f * Time.deltaTime * inputDevice.LeftStickX, Space.World);
        transform.Rotate(Vector3.right, 500.0f * Time.deltaTime * inputDevice.LeftStickY, Space.World);

        var colorA = inputDevice.Action1.IsPressed ? Color.red : Color.white;
        var colorB = inputDevice.Action2.IsPressed ? Color.green : Color.white;
        GetComponent<Renderer>().material.color = Color.Lerp(colorA, colorB, 0.5f);
    }
}
}
