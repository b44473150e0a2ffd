/*
 * Event arguments that carry one text value, read back through getText.
 */
using System;

namespace be.cyladex.prosoft.classes
{
    public class FncSelectorChangendListener : EventArgs
    {
        private string mText = null;
        public FncSelectorChangendListener(string text)
        {
            mText = text;
        }

        public string getText()
        {
            return mText;
        }
    }
}
