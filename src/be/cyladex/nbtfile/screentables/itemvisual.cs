/*
 * Holds the display state of one addressed item for a screen table and raises
 * INotifyPropertyChanged for ReadOnly and PwdProtect. Setting either of those two flags to true
 * clears the other. Items compare equal when their TTAdres values are equal.
 */
namespace be.cyladex.nbtfile.screentables
{
	using System;
	using System.ComponentModel;

	using be.cyladex.nbtbase.interfaces;
	using be.cyladex.nbtbase.classes;
	
	using be.cyladex.nbtfile.doip;
	using be.cyladex.nbtfile.doip.groups;
	using be.cyladex.nbtfile.interfaces;
	using be.cyladex.nbtfile.doip.motors;

	public class ItemVisual : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		internal TTAdres mAdres;
		public bool Visible { get; set; }

		public string ItemName { get; set; }

		internal int mIcon;

		public static string READ_ONLY_PROPERTY = "ReadOnly";

		private bool mReadOnly = false;
		public bool ReadOnly
		{
			get { return mReadOnly; }
			set
			{
				mReadOnly = value;
				if (mReadOnly)
					PwdProtect = false;

				OnPropertyChanged( READ_ONLY_PROPERTY );
			}
		}

		private bool mPwdProtect = false;
		public bool PwdProtect
		{
			get { return mPwdProtect; }
			set
			{
				mPwdProtect = value;
				if (mPwdProtect)
					ReadOnly = false;

				OnPropertyChanged( "PwdProtect" );
			}
		}

		public string ItemToolTip { get; set; }

		/// <summary>
		/// ReadOnly is assigned before PwdProtect, so when both ro and protect are true, PwdProtect
		/// clears ReadOnly. The item then ends up password protected and not read-only.
		/// </summary>
		internal ItemVisual( TTAdres adr, string name, bool vis, int icon, bool ro, bool protect, string tooltip )
		{
			mAdres = adr;
			ItemName = name;
			Visible = vis;
			mIcon = icon;
			ReadOnly = ro;
			PwdProtect = protect;
			ItemToolTip = tooltip;
		}

		public TTAdres GetAdres() { return mAdres; }

		protected void OnPropertyChanged( string name )
		{
			// Copying the delegate first means that a subscriber removed between the null check
			// and the call cannot cause a null invocation.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler( this, new PropertyChangedEventArgs( name ) );
			}
		}

		public override bool Equals( object obj )
		{
			if (obj is ItemVisual)
				return ((ItemVisual)obj).mAdres.Equals( mAdres );

			return false;
		}
	}
}
