// Example of the UIAddons library: builds a small canvas in code, runs its effects on the host loop
// and prints the state each effect leaves behind.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UIAddons;

/// <summary>
/// Each section builds its objects, starts one effect or component, lets the host loop run, then
/// prints one line through Show with the state that is left.
/// </summary>
static class Program
{
    /// <summary>
    /// Creates a named object that has a RectTransform and parents it with worldPositionStays
    /// false, so the size and anchored position given are read in the parent's space. It then adds
    /// each extra component type in the order given; with no types the result is a bare rect.
    /// </summary>
    static RectTransform Add(string name, Transform parent, float w, float h, float x, float y, params Type[] types)
    {
        RectTransform rt = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
        rt.SetParent(parent, false);
        rt.sizeDelta = new Vector2(w, h);
        rt.anchoredPosition = new Vector2(x, y);
        foreach (Type t in types) rt.gameObject.AddComponent(t);
        return rt;
    }

    /// <summary>
    /// Anchors the rect across the parent's whole width and between the two vertical fractions
    /// given. Zeroing sizeDelta and anchoredPosition puts its edges on the anchors, so 0.5 to 0.75
    /// of a 400-high parent gives a band 100 high.
    /// </summary>
    static RectTransform Span(RectTransform rt, float yMin, float yMax)
    {
        rt.anchorMin = new Vector2(0, yMin);
        rt.anchorMax = new Vector2(1, yMax);
        rt.sizeDelta = rt.anchoredPosition = Vector2.zero;
        return rt;
    }

    /// <summary>
    /// The format pads the job name to 14 characters, left aligned, so the states print as one
    /// column.
    /// </summary>
    static void Show(string job, string state) { Console.WriteLine("{0,-14} {1}", job, state); }

    static void Main()
    {
        // Data goes into a folder of its own under the system temp folder.
        HostLoop.DataFolder = Path.Combine(Path.GetTempPath(), "uiaddons-example");
        RectTransform canvas = new GameObject("Canvas", typeof(Canvas)).GetComponent<RectTransform>();
        canvas.sizeDelta = new Vector2(800, 600);

        RectTransform panel = Add("Panel", canvas, 200, 100, 0, 0, typeof(Image));
        Image img = panel.GetComponent<Image>();
        // Each timed effect is followed by a run a little longer than its duration, here 0.6 s for
        // 0.5 s, so the state printed is read after that duration has passed.
        UITools.StartFadeEffect(panel, FadingType.In, 0.5f);
        HostLoop.Run(0.6f);
        Show("fade in", "alpha " + img.color.a);
        UITools.StartFadeEffect(panel, FadingType.Out, 0.5f, EffectEndType.Deactivate);
        HostLoop.Run(0.6f);
        Show("fade out", "alpha " + img.color.a + ", active " + panel.gameObject.activeSelf);
        // Turned back on because every effect that follows works on this same panel.
        panel.gameObject.SetActive(true);

        UITools.MoveUIElement(panel, new Vector2(150, -100), 0.5f, () => Show("move", "arrived at " + panel.anchoredPosition), true);
        HostLoop.Run(0.6f);

        UITools.StartPopEffect(panel, 0.3f, PopEffectType.Up, EffectEndType.Callback, () => Show("pop up", "scale " + panel.localScale));
        HostLoop.Run(0.4f);

        // The returned instance is kept. The second start below discards its return value, so both
        // later stop calls go through this reference.
        PulseEffect pulse = UITools.StartPulseEffect(panel, 1.5f, 1f);
        HostLoop.Run(1f);
        Show("pulse", "scale after 1 s " + panel.localScale.x.ToString("0.00"));
        pulse.StopPulseEffect();
        Show("pulse stop", "scale " + panel.localScale.x);
        UITools.StartPulseEffect(panel, 1.5f, 1f);
        HostLoop.Run(0.5f);
        // The stop with 0.1 is followed by a full second of running, so the printed scale and
        // isPulsing describe the panel well after that stop.
        pulse.StopPulseEffect(0.1f);
        HostLoop.Run(1f);
        Show("pulse stop 0.1", "1 s after the stop: scale " + panel.localScale.x + ", pulsing " + pulse.isPulsing);

        // The label is a child of the panel, so the blink added to the panel next can be read both
        // on the panel's Image and on this child.
        RectTransform label = Add("Label", panel, 180, 30, 0, 0, typeof(Text));
        BlinkEffect blink = panel.gameObject.AddComponent<BlinkEffect>();
        blink.isBlinking = true;
        HostLoop.Run(0.5f);
        Show("blink", "image on " + img.enabled + ", label active " + label.gameObject.activeSelf);
        blink.isBlinking = false;
        // Only one step runs, so the printed state is what a single frame leaves after the flag is
        // cleared.
        HostLoop.Step();
        Show("blink stop", "image on " + img.enabled + ", label active " + label.gameObject.activeSelf);

        Text text = label.GetComponent<Text>();
        text.text = "Coins 0";
        // Rolls from "Coins 0" to "Coins 1250" over 1 s. The text is sampled at 0.5 s, and the end
        // callback prints it during the next 0.6 s, 1.1 s after the start.
        UITools.StartTextRollingEffect(label, "Coins 1250", 1f, true, false, EffectEndType.Callback, () => Show("rolling end", text.text));
        HostLoop.Run(0.5f);
        Show("rolling", "at 0.5 s '" + text.text + "'");
        HostLoop.Run(0.6f);

        // A 0.6 s effect sampled half way, at 0.3 s, and again at 0.7 s, after its duration.
        UITools.StartTextAppearEffect(label, "Hello, Nordatia", 0.6f);
        HostLoop.Run(0.3f);
        Show("text appear", "at 0.3 s '" + text.text + "'");
        HostLoop.Run(0.4f);
        Show("text appear", "at 0.7 s '" + text.text + "'");

        UITools.ResizeUIElementAbsolute(panel, 300, 60, 0.5f, EffectEndType.Callback, () => Show("resize", "size " + panel.rect.size));
        HostLoop.Run(0.6f);
        // Called with no delay argument, so the sizes and the child label's position are printed
        // straight away.
        UITools.ResizeUIParentAbsolute(panel, 400, 200);
        Show("resize parent", "panel " + panel.rect.size + ", label " + label.rect.size + " at " + label.localPosition);
        RectTransform frame = Add("Frame", canvas, 400, 300, 0, 0), corner = Add("Corner", frame, 40, 40, 0, 0);
        // With the anchors at the frame's bottom-left corner and the 20,20 offset, the 40-square
        // corner sits flush in that corner, at local position (-180, -130) in the 400×300 frame.
        corner.anchorMin = corner.anchorMax = Vector2.zero;
        corner.anchoredPosition = new Vector2(20, 20);
        Vector3 cornerBefore = corner.localPosition;
        // The frame size is read once straight after the call and again after 0.5 s, with the
        // corner's local position before and after, to show what the 0.3 argument delays.
        UITools.ResizeUIParentAbsolute(frame, 600, 200, 0.3f);
        Vector2 frameAtOnce = frame.rect.size;
        HostLoop.Run(0.5f);
        Show("resize delayed", "frame " + frameAtOnce + " at once, " + frame.rect.size + " after 0.3 s; corner child at " + cornerBefore + " then " + corner.localPosition);

        // The tag is 160×120 at (-240, -180) from the canvas centre before it is re-anchored, so
        // the printed before and after values differ.
        RectTransform tag = Add("Tag", canvas, 160, 120, -240, -180);
        string tagBefore = "size " + tag.rect.size + " at " + tag.localPosition;
        UITools.SetElementAnchor(LocalAnchor.FullStrech, tag.gameObject);
        Show("anchor", "FullStrech gives anchorMin " + tag.anchorMin + ", anchorMax " + tag.anchorMax + "; " + tagBefore + " then size " + tag.rect.size + " at " + tag.localPosition);

        UITools.MakeGrayScale(panel.gameObject);
        Show("grayscale", "image " + img.material.name + ", label " + text.material.name);
        UITools.RemoveGrayscale(panel.gameObject);
        // Prints "default" when the material reads as null after the removal.
        Show("grayscale off", "image material " + (img.material == null ? "default" : img.material.name));

        RectTransform bar = Add("Bar", canvas, 300, 20, 0, -250);
        RectTransform grid = Add("Grid", bar, 300, 20, 0, 0);
        // Piece i is centred at i*30-135, so ten pieces 30 wide run from -150 to 150 and fill the
        // 300-wide row.
        for (int i = 0; i < 10; i++) Add("Piece" + i, grid, 30, 20, i * 30 - 135, 0, typeof(Image));
        Slider slider = bar.gameObject.AddComponent<Slider>();
        // Set before the value because a Slider clamps its value to its range: with the default
        // maximum of 1, the 3.9 below would become 1.
        slider.maxValue = 10;
        bar.gameObject.AddComponent<CustomProgressBar>();
        slider.value = 3.9f;
        int lit = 0;
        // GetComponentsInChildren includes the grid itself, but the grid has no Image, so only the
        // ten pieces are counted. A piece counts only when its colour is exactly white.
        foreach (Image piece in grid.GetComponentsInChildren<Image>()) if (piece.color == Color.white) lit++;
        Show("progress bar", "value 3.9 of 10 lights " + lit + " of 10 pieces");

        RectTransform sw = Add("Switch", canvas, 60, 30, 300, -250, typeof(Toggle));
        RectTransform off = Add("Off", sw, 60, 30, 0, 0), on = Add("On", sw, 60, 30, 0, 0);
        sw.gameObject.AddComponent<CustomToggle>();
        HostLoop.Click(sw.gameObject);
        Show("toggle", "isOn " + sw.GetComponent<Toggle>().isOn + ", On shown " + on.gameObject.activeSelf + ", Off shown " + off.gameObject.activeSelf);

        // The three later locals start null and are assigned inside the deferred action, so they
        // are read only after the Step that follows it.
        RectTransform box = Add("Box", canvas, 300, 400, -250, 0), list = null, first = null, second = null;
        HostLoop.Deferred(() =>
        {
            list = Add("List", box, 300, 400, 0, 0);
            first = Span(Add("First", list, 0, 0, 0, 0, typeof(Button)), 0.5f, 0.75f);
            // Content fills First, and then its bottom edge is moved 100 lower, so the content is
            // 200 high inside a First that is 100 high.
            Span(Add("Content", first, 0, 0, 0, 0), 0, 1).offsetMin = new Vector2(0, -100);
            // Second takes the band just below First, from 0.25 to 0.5 of the list.
            second = Span(Add("Second", list, 0, 0, 0, 0), 0.25f, 0.5f);
            list.gameObject.AddComponent<ExpandItemParent>().resizeableParent = box;
            ExpandingItem item = first.gameObject.AddComponent<ExpandingItem>();
            item.expandButton = first.GetComponent<Button>();
            item.hasNeighbours = true;
            item.time = 0.3f;
        });
        HostLoop.Step();
        // First carries the Button set as expandButton, so the click goes to that object. The 0.4
        // s run then outlasts the item's time of 0.3 before the sizes and Second's position are
        // printed.
        HostLoop.Click(first.gameObject);
        HostLoop.Run(0.4f);
        Show("expanding", "First " + first.rect.height + " high, Second at y " + second.anchoredPosition.y + ", Box " + box.rect.height + " high");
    }
}
