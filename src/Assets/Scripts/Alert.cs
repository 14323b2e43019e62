/*
 * Serializable data holder pairing an integer id with its alert text.
 */
using System;

[Serializable]
public class Alert
{
    public int id;
    public string alertText;

    public Alert() { }

    public Alert(int id, string alertText)
    {
        this.id = id;
        this.alertText = alertText;
    }
}
