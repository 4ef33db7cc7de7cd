/*
 * Serializable holder for four dialogue text lines, empty by default.
 */
using System;

[Serializable]
public class TextDialogue {
    public string textLine1 = "";
    public string textLine2 = "";
    public string textLine3 = "";
    public string textLine4 = "";
}
