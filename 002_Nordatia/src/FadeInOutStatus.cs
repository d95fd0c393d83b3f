/// <summary>
/// Fade modes: plain fade in, fade out, or both, or the same fades started after a collision.
/// </summary>
public enum FadeInOutStatus { In, Out, InOut, In_OutAfterCollision, InAfterCollision, OutAfterCollision, InOutAfterCollision};
