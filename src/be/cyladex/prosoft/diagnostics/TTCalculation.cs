using System;
using System.Drawing;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.prosoft.diagnostics
{
	public partial class TTCalculation : TTDiagDevice
	{
		private string mStatus;

		public TTCalculation(string name, byte cen, short ld, UpdateCallback updateToParentMethod) : base(name, new TTAdres(cen, (byte)23, ld), 500, 30, updateToParentMethod)
		{
			mStatus = "?";
			mNameLeftMargin = 80;
			mErrorMessageLeftMargin = 80;
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawString(mStatus, new Font("Arial", 10, FontStyle.Bold), new SolidBrush(Color.Black), new Point(5, 8));
		}

		public override void SetState(byte errorLengte, byte[] data)
		{
            // The array is reversed in place so that bytes 1 to 8 read as a big-endian double.
            // They are the eight bytes just before the last byte. The second reverse restores the
            // caller's array before the base sees it. Null data or fewer than 9 bytes throws here,
            // since nothing catches.
            Array.Reverse(data);
			double result = System.Math.Round(BitConverter.ToDouble(data, 1), 1);
			mStatus = result.ToString();
            Array.Reverse(data);
			base.SetState(errorLengte, data);
		}

		public override object Clone()
		{
			return new TTCalculation(Name, Address.Centrale, Address.mNr, UpdateToParent);
		}
	}
}
