// The host's commands (the player's hands on the device): wait, click, drag, key, state.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Runs one script line; returns false when the command is unknown or its target is missing.</summary>
    public static bool Execute(string line)
    {
        string[] parts = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return true;
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0].ToLowerInvariant())
        {
            case "wait": Engine.Run(Number(arg)); return true;
            case "click": return Click(arg);
            case "drag": Drag(Number(arg)); return true;
            case "key" when arg.Equals("escape", StringComparison.OrdinalIgnoreCase):
                Engine.PressKey(KeyCode.Escape);
                Engine.Step();
                return true;
            case "state": Console.Write(ScreenText.Build()); return true;
            default: Console.WriteLine("[host] unknown command: " + line); return false;
        }
    }

    /// <summary>Presses the live active object named i_Name: its Button, else its OnMouseDown/OnMouseUp handlers.</summary>
    public static bool Click(string i_Name)
    {
        GameObject target = Array.Find(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == i_Name && g.activeInHierarchy);
        if (target == null)
        {
            Console.WriteLine("[host] click: no active object named '" + i_Name + "'");
            return false;
        }

        Button button = target.GetComponent<Button>();
        if (button != null)
        {
            if (!button.IsActive() || !button.IsInteractable())
            {
                Console.WriteLine("[host] click: button '" + i_Name + "' is not interactable");
                return false;
            }
            button.onClick.Invoke();
            return true;
        }

        // No Button: the object's mouse handlers, as Unity sends them to a clicked collider.
        bool clicked = false;
        foreach (Component c in target.GetComponentsInChildren<Component>(true))
        {
            if (c.gameObject != target) continue;
            foreach (string message in new[] { "OnMouseDown", "OnMouseUpAsButton", "OnMouseUp" })
            {
                MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m != null) { m.Invoke(c, null); clicked = true; }
            }
        }
        if (!clicked) Console.WriteLine("[host] click: '" + i_Name + "' has nothing to click");
        return clicked;
    }

    /// <summary>Holds the pointer at the screen centre, moves it i_Dx pixels over 10 frames, releases it.</summary>
    public static void Drag(float i_Dx, int i_Frames = 10)
    {
        Vector3 start = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
        Engine.SetPointer(start, true);
        Engine.Step();
        for (int i = 1; i <= i_Frames; i++)
        {
            Engine.SetPointer(start + new Vector3(i_Dx * i / i_Frames, 0f, 0f), true);
            Engine.Step();
        }
        Engine.SetPointer(start + new Vector3(i_Dx, 0f, 0f), false);
        Engine.Step();
    }

    static float Number(string s) => float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
}
