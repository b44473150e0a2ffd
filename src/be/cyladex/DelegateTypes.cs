/*
 * Declares a callback that passes a line of text with its colour.
 */
using System.Drawing;
namespace be.cyladex
{
    public delegate void SetTelnetConsoleCallback(string text, Color c);
}
