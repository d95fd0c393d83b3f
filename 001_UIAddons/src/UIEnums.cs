namespace UIAddons
{
    /// <summary>
    /// Represents the effect behaviours on end.
    /// </summary>
    public enum EffectEndType
    {
        None,
        Deactivate,
        Destroy,
        Callback

    }

    /// <summary>
    /// Represents an user interface element pop up effect.
    /// </summary>
    public enum PopEffectType
    {
        None, Up, Down
    }

    /// <summary>
    /// Represents an user interface element fading type.
    /// </summary>
    public enum FadingType
    {
        In, Out
    }

    /// <summary>
    /// Represents the UI anchor.
    /// </summary>
    public enum LocalAnchor
    {
        /// <summary>
        /// Each value is matched by name in UITools.SetElementAnchor. The Strech values span the
        /// parent along an axis, and the rest pin a single anchor point.
        /// </summary>
        FullStrech, TopStrech, MiddleStrech, BottomStrech, LeftStrech, CenterStrech, RightStrech, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight,
    };
}
