/*
 * Pairs a fixed room number, read through GetRoomNr, with an editable name and visibility flag;
 * ToString returns just the name.
 */
namespace be.cyladex.nbtfile.screentables
{
	using NBTTABLE;

	using be.cyladex.nbtbase.classes;
	using be.cyladex.nbtfile.doip;

	public class RoomVisual
	{
		internal int mNr;

		public bool RoomVisible { get; set; }

		public string RoomName { get; set; }

		internal RoomVisual( int nr, string name, bool vis )
		{
			mNr = nr;
			RoomName = name;
			RoomVisible = vis;
		}

		public int GetRoomNr() { return mNr; }

		public override string ToString()
		{
			return RoomName;
		}
	}
}
