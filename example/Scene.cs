// The host's part of a scene: what Unity's scene file and player loop would do, in code. Objects are plain boxes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class Scene
{
    public const float Step = 0.02f; // seconds a frame

    // The scene's buttons by name, with what their OnClick calls.
    protected readonly Dictionary<string, (Button button, Action onClick)> buttons = new Dictionary<string, (Button, Action)>();

    public abstract string Status();

    // Presses Space, UpArrow, Escape, Mouse (a left click), Touch (a touch that begins) or a button for one frame, then plays on.
    public void Press(string key, float seconds = 0)
    {
        if (buttons.TryGetValue(key, out var button))
        {
            if (button.button.interactable)
                button.onClick();
        }
        else if (key == "Touch")
            Input.touched = true;
        else
            Input.pressed = key == "Mouse" ? KeyCode.Mouse0 : Enum.Parse<KeyCode>(key);
        Engine.Frame(Step);
        Play(seconds);
    }

    public void Play(float seconds)
    {
        for (int frames = (int)Math.Round(seconds / Step); frames > 0; frames--)
            Engine.Frame(Step);
    }

    protected static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    protected static GameObject Box(string name, string tag, float x, float y, float z, float sizeX, float sizeY, float sizeZ, bool trigger = false)
    {
        var box = GameObject.CreatePrimitive(PrimitiveType.Cube);
        box.name = name;
        box.tag = tag;
        box.transform.position = new Vector3(x, y, z);
        box.transform.localScale = new Vector3(sizeX, sizeY, sizeZ);
        box.GetComponent<BoxCollider>().isTrigger = trigger;
        return box;
    }
}
