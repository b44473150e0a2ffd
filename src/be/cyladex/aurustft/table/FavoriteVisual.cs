/*
 * Carries an icon number, a display text and a read-only flag as one value; the two-argument
 * constructor leaves read-only false.
 */
namespace be.cyladex.aurustft.table
{
    public class FavoriteVisual
    {
        public int mIcon;
        public string mText;

        public bool mReadOnly;

        public FavoriteVisual(int icon, string text) : this(icon, text, false)
        {
        }

        public FavoriteVisual(int icon, string text, bool ro)
        {
            mIcon = icon;
            mText = text;
            mReadOnly = ro;
        }
    }
}
