/*
 * Serializable data pairing a speaker name with the sentences it says.
 */
using UnityEngine;

[System.Serializable]
public class Dialogue
{
    public string name;

    /// <summary>
    /// The Inspector edits each sentence in a box from 3 to 10 lines tall.
    /// </summary>
    [TextArea(3, 10)]
    public string[] sentences;
}
