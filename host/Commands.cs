// The host's command set: wait, press, release, tilt, click, type, show, state.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Turns one text line into a host action. Press and Release share the pressed object, so a
    /// release goes back to whatever the last named press hit.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Null when the press had no name or no target was found; cleared on release.
        /// </summary>
        static GameObject pressed;

        public static void Run(string line)
        {
            // Splits at the first space only, so "type Field Hello there" gives the command "type"
            // and the argument "Field Hello there". A bare command gets an empty argument.
            string[] parts = line.Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                // Invariant culture makes "0.5" parse the same on any locale. Text that is not a
                // number throws out of Run.
                case "wait": PlayWatch.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "state": PlayWatch.PrintState(); break;
                // Input commands end with one loop step, so their handlers' effects are in place
                // before the next command. Tilt only sets the value.
                case "press": Press(arg); HostLoop.Step(); break;
                case "release": Release(); HostLoop.Step(); break;
                case "tilt": HostLoop.Tilt = float.Parse(arg, CultureInfo.InvariantCulture); break;
                case "click": Click(arg); HostLoop.Step(); break;
                case "type": TypeText(arg); HostLoop.Step(); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + parts[0]); break;
            }
        }

        /// <summary>The active object of that name that takes pointer events (button, toggle, event trigger).</summary>
        static GameObject FindTarget(string name)
        {
            // FindObjectsOfType skips inactive objects, and the filter also drops disabled
            // behaviours. When several match, the first one returned wins.
            return UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
                .Where(b => b is IEventSystemHandler && b.isActiveAndEnabled && b.name == name)
                .Select(b => b.gameObject).FirstOrDefault();
        }

        static void Click(string name)
        {
            GameObject target = FindTarget(name);
            // The same message covers a missing target and a click that HostLoop.Click reports as
            // not done.
            if (target == null || !HostLoop.Click(target)) Console.WriteLine("no active button or toggle named " + name);
        }

        /// <summary>"type NAME TEXT": the text (all after the name) typed into the active input field of that name.</summary>
        static void TypeText(string arg)
        {
            string[] parts = arg.Split(new[] { ' ' }, 2);
            TMPro.TMP_InputField field = UnityEngine.Object.FindObjectsOfType<TMPro.TMP_InputField>()
                .FirstOrDefault(f => f.isActiveAndEnabled && f.name == parts[0]);
            if (field == null) { Console.WriteLine("no active input field named " + parts[0]); return; }
            // With no text after the name, the field is emptied.
            field.text = parts.Length > 1 ? parts[1] : "";
        }

        /// <summary>A touch on the screen; with a name, the finger is also down on that object.</summary>
        static void Press(string name)
        {
            // The touch is set before the name is looked at. A bare press is therefore a touch on
            // the screen alone, and a failed lookup still leaves the touch down.
            HostLoop.Touch = true;
            if (name.Length == 0) return;
            pressed = FindTarget(name);
            if (pressed == null) { Console.WriteLine("no active object named " + name); return; }
            PointerEventData data = new PointerEventData(null);
            // One new event is built and handed to every pointer-down handler on the object.
            foreach (IPointerDownHandler h in pressed.GetComponents<MonoBehaviour>().OfType<IPointerDownHandler>()) h.OnPointerDown(data);
        }

        static void Release()
        {
            HostLoop.Touch = false;
            if (pressed == null) return;
            PointerEventData data = new PointerEventData(null);
            foreach (IPointerUpHandler h in pressed.GetComponents<MonoBehaviour>().OfType<IPointerUpHandler>()) h.OnPointerUp(data);
            // Cleared so that a second release only lifts the touch.
            pressed = null;
        }

        static void Show()
        {
            // Lists active objects whose name contains "panel" in any case, then every enabled
            // uGUI and TextMeshPro text that is not empty.
            foreach (GameObject panel in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
                .Where(g => g.activeInHierarchy && g.name.IndexOf("panel", StringComparison.OrdinalIgnoreCase) >= 0))
                Console.WriteLine("  [" + panel.name + "]");
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
                if (text.enabled && !string.IsNullOrEmpty(text.text)) Console.WriteLine("  " + text.name + ": " + text.text);
            foreach (TMPro.TMP_Text text in UnityEngine.Object.FindObjectsOfType<TMPro.TMP_Text>())
                if (text.enabled && !string.IsNullOrEmpty(text.text)) Console.WriteLine("  " + text.name + ": " + text.text);
        }
    }
}
