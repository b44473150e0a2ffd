using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Help > About: product, version, copyright, company and description as the program's
    /// assembly states them.
    /// </summary>
    public class AboutBox : Form
    {
        /// <summary>
        /// Static resource managers over the resources assembly: RsmText gives the title format and
        /// the button text, and RsmServus gives the word before the version.
        /// </summary>
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private static readonly System.Resources.ResourceManager RsmServus = new System.Resources.ResourceManager("be.cyladex.resources.Resources.Servus", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        public AboutBox()
        {
            Assembly assembly = typeof(AboutBox).Assembly;
            string product = Attribute<AssemblyProductAttribute>(assembly, a => a.Product);
            Text = string.Format(RsmText.GetString("AboutProduct"), product);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(380, 200);

            // An attribute the assembly lacks gives an empty line, not a missing one, so all five
            // labels keep their places.
            string[] lines =
            {
                product,
                RsmServus.GetString("Version") + " " + assembly.GetName().Version,
                Attribute<AssemblyCopyrightAttribute>(assembly, a => a.Copyright),
                Attribute<AssemblyCompanyAttribute>(assembly, a => a.Company),
                Attribute<AssemblyDescriptionAttribute>(assembly, a => a.Description)
            };
            // Labels are 22 high with a step of 26, at y 12, 38, 64, 90 and 116, so the last ends
            // at 138, above the button at 165.
            int y = 12;
            foreach (string line in lines)
            {
                Controls.Add(new Label { Text = line, Location = new Point(12, y), Size = new Size(356, 22) });
                y += 26;
            }
            Button btnOK = new Button { Text = RsmText.GetString("OK"), DialogResult = DialogResult.OK, Location = new Point(293, 165) };
            Controls.Add(btnOK);
            // The single button is both Accept and Cancel, so Enter and Escape both close the
            // dialog with DialogResult.OK.
            AcceptButton = btnOK;
            CancelButton = btnOK;
        }

        private static string Attribute<T>(Assembly assembly, Func<T, string> read) where T : Attribute
        {
            // Inherited attributes are not searched, and only the first attribute of the type is
            // read.
            object[] attributes = assembly.GetCustomAttributes(typeof(T), false);
            return attributes.Length == 0 ? "" : read((T) attributes[0]);
        }
    }
}
