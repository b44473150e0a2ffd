/*
 * Text box that edits a serial type's comment lines. SetComments fills it from mComments, or
 * clears it for null, and GetComments returns the lines with trailing blank lines dropped.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using be.cyladex.irtable.irtable.serialtype;

namespace be.cyladex.prosoft.avsoft.avsoft.userControls
{
    public class CommentTextBox : TextBox
    {
        /// <summary>
        /// Keeps blank lines inside the text. Lines "a", "", "b", " " end with commentSize 3, so
        /// the result is "a", "", "b". All-blank text gives an empty list, and an exception returns
        /// the lines collected so far.
        /// </summary>
        public List<String> GetComments()
        {
            List<String> comments = new List<string>();
            try
            {
                int commentSize = 0;
                for (int i = 0; i < Lines.Length; i++)
                {
                    comments.Add(Lines[i]);
                    if ( ! Lines[i].Trim().Equals(""))
                        commentSize = i+1;
                }
                if (commentSize < comments.Count)
                    comments.RemoveRange(commentSize, comments.Count - commentSize);
            }
            catch (Exception)
            {

            }
            return comments;
        }

        /// <summary>
        /// Null clears the box, and otherwise every comment becomes one line.
        /// </summary>
        public void SetComments(SerialType serialType)
        {
            if (serialType == null)
            {
                this.Text = "";
                return;
            }
            this.Lines = serialType.mComments.ToArray();

        }
    }
}
