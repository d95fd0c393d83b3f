/*
 * Each test builds UI objects on a new 800×600 canvas and starts a UIAddons effect as a caller
 * would. It then advances `HostLoop` by set amounts of time and checks alpha, scale, size,
 * position, text or active state at the midpoint and at the end. `NewCanvas` resets the loop and
 * gives each test a new data folder, and `Add` and `Span` build the rect transforms beneath it.
 * Callbacks passed to the effects record when, and how often, each effect ended.
 */
using System;
using UIAddons;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The UIAddons library: each effect started as a caller would, the loop run, the end state checked.
public class UIAddonsTests
{
    static RectTransform NewCanvas()
    {
        HostLoop.Reset();
        HostLoop.DataFolder = TestHost.NewFolder();
        RectTransform canvas = new GameObject("Canvas", typeof(Canvas)).GetComponent<RectTransform>();
        canvas.sizeDelta = new Vector2(800, 600);
        return canvas;
    }

    static RectTransform Add(string name, Transform parent, float w, float h, params Type[] types)
    {
        RectTransform rt = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
        // `SetParent` with `false` keeps local values, so the size set next is measured in the
        // parent's space.
        rt.SetParent(parent, false);
        rt.sizeDelta = new Vector2(w, h);
        foreach (Type t in types) rt.gameObject.AddComponent(t);
        return rt;
    }

    // Anchored across the parent's width between two heights, sized by the anchors only.
    static RectTransform Span(RectTransform rt, float yMin, float yMax)
    {
        rt.anchorMin = new Vector2(0, yMin);
        rt.anchorMax = new Vector2(1, yMax);
        // With the anchors spread apart, a zero size delta makes the element's size exactly its
        // anchor span.
        rt.sizeDelta = rt.anchoredPosition = Vector2.zero;
        return rt;
    }

    [Fact]
    public void FadeInThenOutEndsOpaqueThenTransparentAndDeactivated()
    {
        RectTransform panel = Add("Panel", NewCanvas(), 200, 100, typeof(Image));
        Image img = panel.GetComponent<Image>();
        // Fading in sets alpha to 0 at once, and at 0.26 of 0.5 seconds it is near half.
        UITools.StartFadeEffect(panel, FadingType.In, 0.5f);
        Assert.Equal(0f, img.color.a);
        HostLoop.Run(0.26f);
        Assert.InRange(img.color.a, 0.4f, 0.6f);
        HostLoop.Run(0.3f);
        Assert.Equal(1f, img.color.a);
        // The `Deactivate` end turns the object off once alpha reaches 0.
        UITools.StartFadeEffect(panel, FadingType.Out, 0.5f, EffectEndType.Deactivate);
        HostLoop.Run(0.6f);
        Assert.Equal(0f, img.color.a);
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void FadeWaitsForItsDelayThenRunsTheCallbackOnce()
    {
        RectTransform panel = Add("Panel", NewCanvas(), 200, 100, typeof(Image));
        int calls = 0;
        // The last argument is a 0.5-second delay, so at 0.4 seconds the fade has not begun; it
        // then runs for 0.2 seconds and calls back exactly once.
        UITools.StartFadeEffect(panel, FadingType.Out, 0.2f, EffectEndType.Callback, () => calls++, 0.5f);
        HostLoop.Run(0.4f);
        Assert.Equal(1f, panel.GetComponent<Image>().color.a);
        HostLoop.Run(1f);
        Assert.Equal(0f, panel.GetComponent<Image>().color.a);
        Assert.Equal(1, calls);
        Assert.True(panel.gameObject.activeSelf);
    }

    [Fact]
    public void EndCallbacksCanStartTheNextEffectOnTheSameElement()
    {
        RectTransform panel = Add("Panel", NewCanvas(), 200, 100, typeof(Image)), badge = Add("Badge", panel, 20, 20);
        bool faded = false, popped = false, movedBack = false;
        // Each second effect is started from inside the first one's end callback on the same
        // element, so the end of an effect must not cancel one started during it; both stages fit
        // in 0.4 seconds.
        UITools.StartFadeEffect(panel, FadingType.Out, 0.2f, EffectEndType.Callback, () =>
            UITools.StartFadeEffect(panel, FadingType.In, 0.2f, EffectEndType.Callback, () => faded = true));
        UITools.StartPopEffect(badge, 0.2f, PopEffectType.Up, EffectEndType.Callback, () =>
            UITools.StartPopEffect(badge, 0.2f, PopEffectType.Down, EffectEndType.Callback, () => popped = true));
        UITools.MoveUIElement(panel, new Vector2(100, 0), 0.2f, () =>
            UITools.MoveUIElement(panel, Vector2.zero, 0.2f, () => movedBack = true, true), true);
        HostLoop.Run(0.6f);
        Assert.True(faded);
        Assert.Equal(1f, panel.GetComponent<Image>().color.a);
        Assert.True(popped);
        // A downward pop leaves its element inactive.
        Assert.False(badge.gameObject.activeSelf);
        Assert.True(movedBack);
        Assert.Equal(Vector2.zero, panel.anchoredPosition);
    }

    [Fact]
    public void FadeWithDestroyEndDestroysTheElement()
    {
        RectTransform panel = Add("Panel", NewCanvas(), 200, 100, typeof(Image));
        UITools.StartFadeEffect(panel, FadingType.Out, 0.2f, EffectEndType.Destroy);
        HostLoop.Run(0.3f);
        // Unity's overloaded equality reports a destroyed object as null.
        Assert.True(panel == null);
    }

    [Fact]
    public void MoveReachesTargetRunsCallbackAndRemovesItsComponentIfAsked()
    {
        RectTransform panel = Add("Panel", NewCanvas(), 200, 100);
        bool arrived = false;
        // At 0.2 of 0.5 seconds, x must lie between 60 and 180 of 300, and the component is
        // removed on arrival because of the `true` argument.
        UITools.MoveUIElement(panel, new Vector2(300, -100), 0.5f, () => arrived = true, true);
        HostLoop.Run(0.2f);
        Assert.False(arrived);
        Assert.InRange(panel.anchoredPosition.x, 60f, 180f);
        HostLoop.Run(0.4f);
        Assert.True(arrived);
        Assert.Equal(new Vector2(300, -100), panel.anchoredPosition);
        Assert.Null(panel.GetComponent<MovingItem>());
        UITools.MoveUIElement(panel, new Vector2(0, 200), 0.3f, null, false, 0, true); // smooth, kept
        // The smooth move is given 2 seconds to settle, and its component stays, no longer
        // running.
        HostLoop.Run(2f);
        Assert.Equal(new Vector2(0, 200), panel.anchoredPosition);
        Assert.False(panel.GetComponent<MovingItem>().isRunning);
    }

    [Fact]
    public void PopUpGrowsFromNothingBackToItsScale()
    {
        RectTransform panel = Add("Panel", NewCanvas(), 200, 100);
        panel.localScale = new Vector3(2, 2, 1);
        bool done = false;
        // The pop starts from zero scale and grows back to the scale the element had, here 2, so
        // near the midpoint it is about 1.
        UITools.StartPopEffect(panel, 0.5f, PopEffectType.Up, EffectEndType.Callback, () => done = true);
        HostLoop.Run(0.24f);
        Assert.InRange(panel.localScale.x, 0.8f, 1.2f);
        HostLoop.Run(0.3f);
        Assert.True(done);
        Assert.Equal(new Vector3(2, 2, 1), panel.localScale);
    }

    [Fact]
    public void PopDownDeactivatesEvenWithoutAnEndEffect()
    {
        RectTransform panel = Add("Panel", NewCanvas(), 200, 100);
        UITools.StartPopEffect(panel, 0.3f, PopEffectType.Down, EffectEndType.None);
        HostLoop.Run(0.5f);
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void PulseSwingsUpAndBackAndStopRestoresTheScale()
    {
        RectTransform panel = Add("Panel", NewCanvas(), 200, 100);
        // The pulse swings the scale between 1 and 1.5; stopping it with 0.1 seconds returns the
        // scale to one and clears `isPulsing`.
        PulseEffect pulse = UITools.StartPulseEffect(panel, 1.5f, 1f, 0.2f);
        HostLoop.Run(1.2f);
        Assert.InRange(panel.localScale.x, 1.48f, 1.5f);
        HostLoop.Run(1f);
        Assert.InRange(panel.localScale.x, 1f, 1.02f);
        HostLoop.Run(0.5f);
        pulse.StopPulseEffect(0.1f);
        HostLoop.Run(1f);
        Assert.False(pulse.isPulsing);
        Assert.Equal(Vector2.one, (Vector2)panel.localScale);
    }

    [Fact]
    public void BlinkHidesImageAndChildrenEachIntervalAndShowsThemWhenStopped()
    {
        RectTransform panel = Add("Panel", NewCanvas(), 200, 100, typeof(Image));
        RectTransform child = Add("Child", panel, 50, 50);
        // Blinking alternates every half second between hiding the image and children and showing
        // them again.
        BlinkEffect blink = panel.gameObject.AddComponent<BlinkEffect>();
        blink.isBlinking = true;
        HostLoop.Run(0.5f);
        Assert.False(panel.GetComponent<Image>().enabled);
        Assert.False(child.gameObject.activeSelf);
        HostLoop.Run(0.5f);
        Assert.True(panel.GetComponent<Image>().enabled);
        HostLoop.Run(0.5f);
        blink.isBlinking = false;
        // One step after blinking is turned off, everything is shown even if the last phase had
        // hidden it.
        HostLoop.Step();
        Assert.True(panel.GetComponent<Image>().enabled);
        Assert.True(child.gameObject.activeSelf);
    }

    [Fact]
    public void RollingTextCountsFromTheShownNumberAndKeepsTheWords()
    {
        RectTransform label = Add("Label", NewCanvas(), 200, 40, typeof(Text));
        Text text = label.GetComponent<Text>();
        text.text = "Coins 100";
        bool done = false;
        // The count starts from the number already shown, 100, and keeps the word, so halfway to
        // 300 it reads 200; the label grows while rolling and ends back at scale one.
        UITools.StartTextRollingEffect(label, "Coins 300", 1f, true, false, EffectEndType.Callback, () => done = true);
        HostLoop.Run(0.5f);
        Assert.Equal("Coins 200", text.text);
        Assert.True(label.localScale.x > 1.1f);
        HostLoop.Run(0.6f);
        Assert.True(done);
        Assert.Equal("Coins 300", text.text);
        Assert.Equal(Vector3.one, label.localScale);
    }

    [Fact]
    public void RollingTextWithSpecialEffectSlowsNearTheEndAndEndsDeactivated()
    {
        RectTransform label = Add("Label", NewCanvas(), 200, 40, typeof(Text));
        Text text = label.GetComponent<Text>();
        // The last argument delays the start by 0.3 seconds, with the text left empty until then.
        // The special effect slows near the end, so halfway the count reads 280 to 300 of 400
        // where a linear count would read about 200.
        UITools.StartTextRollingEffect(label, "400", 1f, false, true, EffectEndType.Deactivate, null, 0.3f);
        HostLoop.Run(0.3f);
        Assert.Equal("", text.text);
        HostLoop.Run(0.5f);
        Assert.InRange(int.Parse(text.text), 280, 300); // a linear count would be near 200
        HostLoop.Run(0.6f);
        Assert.Equal("400", text.text);
        Assert.False(label.gameObject.activeSelf);
    }

    [Fact]
    public void TextAppearsLetterByLetterAfterTheDelay()
    {
        RectTransform label = Add("Label", NewCanvas(), 200, 40, typeof(Text));
        Text text = label.GetComponent<Text>();
        text.text = "old";
        bool done = false;
        // The old text is cleared at once, and the 10 letters then appear over 0.5 seconds after a
        // 0.2-second delay, so 0.26 seconds in shows 4 or 5 letters.
        UITools.StartTextAppearEffect(label, "abcdefghij", 0.5f, 0.2f, EffectEndType.Callback, () => done = true);
        Assert.Equal("", text.text);
        HostLoop.Run(0.2f);
        Assert.Equal("", text.text);
        HostLoop.Run(0.26f);
        // The shown text is checked as a prefix of the full string.
        Assert.StartsWith(text.text, "abcdefghij");
        Assert.InRange(text.text.Length, 4, 5);
        Assert.False(done);
        HostLoop.Run(0.3f);
        Assert.Equal("abcdefghij", text.text);
        Assert.True(done);
    }

    [Fact]
    public void ResizeIsInstantWithoutTimeAndGradualWithTime()
    {
        RectTransform canvas = NewCanvas();
        RectTransform a = Add("A", canvas, 200, 100), b = Add("B", canvas, 200, 100);
        // Without a time, the new size applies at once; with 0.5 seconds, at 0.26 seconds the
        // width has gone about halfway from 200 to 300.
        UITools.ResizeUIElementAbsolute(a, 300, 60);
        Assert.Equal(new Vector2(300, 60), a.rect.size);
        int calls = 0;
        UITools.ResizeUIElementAbsolute(b, 300, 60, 0.5f, EffectEndType.Callback, () => calls++);
        HostLoop.Run(0.26f);
        Assert.InRange(b.rect.width, 240f, 260f);
        HostLoop.Run(1f);
        Assert.Equal(new Vector2(300, 60), b.rect.size);
        Assert.Equal(1, calls); // once: the resizer then stays idle
    }

    [Fact]
    public void ResizeEndsWhenItsTimeIsAWholeNumberOfFrames()
    {
        RectTransform panel = Add("Panel", NewCanvas(), 200, 100);
        bool done = false;
        // With 0.25-second steps, 0.5 seconds is exactly two frames, and the resize must still
        // finish; the default step is restored even if the call throws.
        HostLoop.FixedStep = 0.25f;
        try
        {
            UITools.ResizeUIElementAbsolute(panel, 300, 60, 0.5f, EffectEndType.Callback, () => done = true);
            HostLoop.Run(1.5f);
        }
        finally { HostLoop.FixedStep = 0.02f; }
        Assert.True(done);
        Assert.Equal(new Vector2(300, 60), panel.rect.size);
    }

    [Theory]
    [InlineData(0f, 600, 200)]
    [InlineData(0.5f, 400, 300)] // the parent waits out the delay, then takes its size at once
    public void ResizeParentKeepsChildrenSizeAndPlace(float delay, float widthMidDelay, float heightMidDelay)
    {
        // The child is pinned 20 from the bottom-left corner of the 400×300 parent, at local
        // position (-180, -130). After the parent becomes 600×200, it keeps both that local
        // position and its 40×40 size.
        RectTransform parent = Add("Parent", NewCanvas(), 400, 300);
        RectTransform child = Add("Child", parent, 40, 40);
        child.anchorMin = child.anchorMax = Vector2.zero; // pinned to the bottom-left corner
        child.anchoredPosition = new Vector2(20, 20);
        UITools.ResizeUIParentAbsolute(parent, 600, 200, delay);
        HostLoop.Run(0.24f);
        Assert.Equal(new Vector2(widthMidDelay, heightMidDelay), parent.rect.size);
        HostLoop.Run(0.3f);
        Assert.Equal(new Vector2(600, 200), parent.rect.size);
        Assert.Equal(new Vector2(40, 40), child.rect.size);
        Assert.Equal(new Vector3(-180, -130, 0), child.localPosition);
    }

    [Fact]
    public void SetAnchorsStretchesOrPinsWithoutMovingTheElement()
    {
        RectTransform canvas = NewCanvas();
        RectTransform a = Add("A", canvas, 100, 50), b = Add("B", canvas, 100, 50);
        // In the 800×600 canvas, the 100×50 element spans from (200, 150) to (300, 200) from the
        // corner. Stretching gives anchors from (200/800, 150/600) = (0.25, 0.25) to (0.375, 1/3),
        // and `TopLeft` pins both anchors at (0.25, 1/3).
        a.anchoredPosition = b.anchoredPosition = new Vector2(-150, -125); // bottom-left at (200,150) from the canvas corner
        UITools.SetElementAnchor(LocalAnchor.FullStrech, a.gameObject);
        Assert.Equal(0.25f, a.anchorMin.x, 4);
        Assert.Equal(0.25f, a.anchorMin.y, 4);
        Assert.Equal(0.375f, a.anchorMax.x, 4);
        Assert.Equal(1f / 3, a.anchorMax.y, 4);
        UITools.SetElementAnchor(LocalAnchor.TopLeft, b.gameObject);
        Assert.Equal(b.anchorMin, b.anchorMax);
        Assert.Equal(1f / 3, b.anchorMin.y, 4);
        foreach (RectTransform rt in new[] { a, b })
            Assert.True(Vector2.Distance(rt.rect.size, new Vector2(100, 50)) + Vector2.Distance(rt.localPosition, new Vector2(-150, -125)) < 0.01f);
    }

    [Fact]
    public void GrayscaleSwapsMaterialsAndEffectsOnAndOff()
    {
        RectTransform canvas = NewCanvas();
        RectTransform panel = Add("Panel", canvas, 200, 100, typeof(Image));
        RectTransform label = Add("Label", panel, 100, 30, typeof(Text), typeof(Outline));
        RectTransform other = Add("Other", canvas, 100, 30, typeof(Image));
        Add("OtherChild", other, 10, 10, typeof(RawImage));
        // The grayscale swaps the image and font materials down the children and turns outlines
        // off, and removing it puts back null materials and outlines. With `false`, children are
        // left as they are.
        UITools.MakeGrayScale(panel.gameObject);
        Assert.Same(UITools.GrayScaleMaterial, panel.GetComponent<Image>().material);
        Assert.Same(UITools.GrayScaleFontMaterial, label.GetComponent<Text>().material);
        Assert.False(label.GetComponent<Outline>().enabled);
        UITools.RemoveGrayscale(panel.gameObject);
        Assert.Null(panel.GetComponent<Image>().material);
        Assert.Null(label.GetComponent<Text>().material);
        Assert.True(label.GetComponent<Outline>().enabled);
        UITools.MakeGrayScale(other.gameObject, false);
        Assert.Same(UITools.GrayScaleMaterial, other.GetComponent<Image>().material);
        Assert.Null(other.GetChild(0).GetComponent<RawImage>().material);
    }

    [Fact]
    public void ProgressBarLightsThePiecesBelowTheValue()
    {
        RectTransform bar = Add("Bar", NewCanvas(), 300, 20);
        RectTransform grid = Add("Grid", bar, 300, 20);
        for (int i = 0; i < 10; i++) Add("Piece" + i, grid, 30, 20, typeof(Image));
        Slider slider = bar.gameObject.AddComponent<Slider>();
        slider.maxValue = 10;
        CustomProgressBar progress = bar.gameObject.AddComponent<CustomProgressBar>();
        // A value of 3.9 out of 10 lights the first 3 of the 10 pieces, and the bar makes its
        // slider non-interactable.
        slider.value = 3.9f;
        for (int i = 0; i < 10; i++)
            Assert.Equal(i < 3 ? progress.acitveColor : progress.inAcitveColor, grid.GetChild(i).GetComponent<Image>().color);
        Assert.False(slider.interactable);
    }

    [Fact]
    public void CustomToggleShowsTheChildOfItsState()
    {
        RectTransform sw = Add("Switch", NewCanvas(), 60, 30, typeof(Toggle));
        RectTransform off = Add("Off", sw, 60, 30), on = Add("On", sw, 60, 30);
        // The toggle's first child stands for off and its second for on, and only the child of the
        // current state is active.
        sw.gameObject.AddComponent<CustomToggle>();
        Toggle toggle = sw.GetComponent<Toggle>();
        toggle.isOn = true;
        Assert.True(on.gameObject.activeSelf);
        Assert.False(off.gameObject.activeSelf);
        toggle.isOn = false;
        Assert.False(on.gameObject.activeSelf);
        Assert.True(off.gameObject.activeSelf);
    }

    // Box > List > First (expanding: a 100-high mask over 200-high content) and Second below it.
    static (RectTransform box, RectTransform first, RectTransform second, ExpandingItem item) Accordion(bool withParent)
    {
        // The list sits in a 400-high box, so First spans 100 high. Its content reaches 100 below,
        // making 200 when unmasked, and Second and Third sit beneath it. The tree is built through
        // `Deferred` and one step, so it exists when the step returns.
        RectTransform box = Add("Box", NewCanvas(), 300, 400), first = null, second = null;
        ExpandingItem item = null;
        HostLoop.Deferred(() =>
        {
            RectTransform list = Add("List", box, 300, 400);
            first = Span(Add("First", list, 0, 0, typeof(Button)), 0.5f, 0.75f);
            Span(Add("Content", first, 0, 0), 0, 1).offsetMin = new Vector2(0, -100);
            second = Span(Add("Second", list, 0, 0), 0.25f, 0.5f);
            Span(Add("Third", list, 0, 0), 0, 0.25f);
            if (withParent) list.gameObject.AddComponent<ExpandItemParent>().resizeableParent = box;
            item = first.gameObject.AddComponent<ExpandingItem>();
            item.expandButton = first.GetComponent<Button>();
            item.hasNeighbours = withParent;
            item.time = 0.3f;
        });
        HostLoop.Step();
        return (box, first, second, item);
    }

    [Fact]
    public void ExpandingItemWithParentPushesNeighboursAndGrowsTheParentThenFoldsBack()
    {
        var (box, first, second, item) = Accordion(true);
        ExpandItemParent parent = first.parent.GetComponent<ExpandItemParent>();
        // Expanding grows First from 100 to 200, pushes Second down 100 and grows the box by the
        // same 100 to 500; a second click folds all of it back.
        Assert.True(HostLoop.Click(first.gameObject));
        HostLoop.Run(0.4f);
        Assert.True(item.isExpanded);
        Assert.Equal(1, parent.expandedItems);
        Assert.Equal(200f, first.rect.height, 2);
        Assert.Equal(-100f, second.anchoredPosition.y, 2);
        Assert.Equal(500f, box.rect.height);
        HostLoop.Click(first.gameObject);
        HostLoop.Run(0.4f);
        Assert.False(item.isExpanded);
        Assert.Equal(0, parent.expandedItems);
        Assert.Equal(100f, first.rect.height, 2);
        Assert.Equal(0f, second.anchoredPosition.y, 2);
        Assert.Equal(400f, box.rect.height);
    }

    [Fact]
    public void ExpandingItemWithoutSlideExpandsAtOnceAndRunsItsEndAction()
    {
        // Without a parent and without slide, the expansion is instant and its end action runs
        // during the click, while neighbours stay in place.
        var (box, first, second, item) = Accordion(false);
        item.isUsingSlide = false;
        bool expanded = false;
        item.onExpandEndAction = () => expanded = true;
        HostLoop.Click(first.gameObject);
        Assert.True(expanded);
        Assert.True(item.isExpanded);
        Assert.Equal(200f, first.rect.height, 2);
        Assert.Equal(0f, second.anchoredPosition.y);
    }

    [Fact]
    public void ExpandingItemWithoutSlidePushesEveryNeighbourAndRunsItsEndActionOnce()
    {
        var (box, first, second, item) = Accordion(true);
        // When the parent does not slide, every neighbour, Second and Third alike, moves down 100
        // at once, and the end action runs only once.
        first.parent.GetComponent<ExpandItemParent>().isUsingSlide = false;
        int expanded = 0;
        item.onExpandEndAction = () => expanded++;
        HostLoop.Click(first.gameObject);
        Assert.Equal(1, expanded);
        Assert.Equal(-100f, second.anchoredPosition.y, 2);
        Assert.Equal(-100f, first.parent.GetChild(2).GetComponent<RectTransform>().anchoredPosition.y, 2);
        Assert.Equal(500f, box.rect.height);
    }
}
