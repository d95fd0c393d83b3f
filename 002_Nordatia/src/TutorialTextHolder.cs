/*
 * Holds the tutorial step prompts and an empty string as shared static text.
 */
using UnityEngine;

public static class TutorialTextHolder
{
    public static string MainTutorialTextStep1 = "Do Left Right Tilt";
    public static string MainTutorialTextStep2 = "Tap and hold finger onto screen for speed";

    public static string emptyString = string.Empty;
}
