/*
 * Builds the binary screen file from a DoipTable and a TftTable. The file is a header byte and a
 * big-endian total size, followed by rooms, room items, a function lookup table, favourites,
 * options and devices, each section compressed by CompressBytes. Most records are fixed 106-byte
 * blocks that point at each other by index: option records come first, then the sorted blocks in
 * mAdressen, then the blocks in mExtraAdressen. Options must be built before anything else because
 * OptionsOffset comes from their size. GetRoomItemsBytes must run before the lookup, favourites
 * and device sections because it fills mAdressen. GetGuiTableForXml is separate and only fills a
 * cloned GUI table with names from the DoipTable.
 */
using be.cyladex.aurustft.table;
using be.cyladex.guitable;
using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.interfaces.audio;
using be.cyladex.nbtfile.exceptions;
using be.cyladex.resources.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Text;

namespace be.cyladex.nbtfile.screentables
{
	/// <summary>
	/// Keeps the state of one write in fields: WriteScreenTableToBinaray sets mScreen,
	/// OptionsOffset, mRoomItems, mAdressen and mExtraAdressen, and the private builders read them
	/// in the order it calls them.
	/// </summary>
	class ScreenFileCreator
	{
		/// <summary>
		/// Size in bytes of each fixed block; EnsureDeviceLength and the padding code cut or
		/// zero-fill to it, and OptionsOffset divides by it to count option records.
		/// </summary>
		private const int DEVICE_LENGTH = 106;
		/// <summary>
		/// Record index stored in the lookup table slot at byte 132 instead of a device index.
		/// </summary>
		private const short STRING_START = 4;
		/// <summary>
		/// Written as the first byte of the file and also passed to
		/// TTScreenSaver.GetDateFormattingOptions.
		/// </summary>
		private const int TIME_SETTINGS = 2;

		private DoipTable mTable;
		private TftTable mScreen;

		private List<RoomItem> mRoomItems;

		/// <summary>
		/// Device blocks keyed by address and ordered by TTAdres.sortTFT(); a block's position here
		/// plus OptionsOffset is the index other blocks use to point at it.
		/// </summary>
		private SortedList<TTAdres, List<byte>> mAdressen;
		/// <summary>
		/// Number of whole 106-byte records in the option section, added to every position in
		/// mAdressen so indexes skip past the options.
		/// </summary>
		private int OptionsOffset;

		/// <summary>
		/// Blocks written after all of mAdressen; the index arithmetic in the AddExtra methods
		/// counts them in the order they were added, beginning with one blank block at (0,0,0).
		/// </summary>
		private Dictionary<TTAdres, byte[]> mExtraAdressen;

		internal ScreenFileCreator(DoipTable table)
		{
			mTable = table;
		}

		internal DoipGuiTable GetGuiTableForXml(DoipGuiTable gt)
		{
			// Names are filled into the value returned by Clone: page name and room group come
			// from mTable.rooms at the page's index, and button text comes from the screen device
			// at the button's address.
			DoipGuiTable toRet = (DoipGuiTable)gt.Clone();
			foreach (GuiPage page in toRet.mPages)
			{
				page.mName = mTable.rooms[page.GetIndex()].Name;
				page.mRoomSection = mTable.rooms[page.GetIndex()].mRoomGroup;
				foreach (GuiButton item in page.mItems)
				{
					// A failure for one button, such as a missing device or a failed cast, leaves
					// that button partly or wholly unchanged, and the loop moves on.
					try
					{
						item.ButtonText = mTable.GetScreenDevice(item.mFncSet.GetTTAdres()).Name;
						// Buttons with fnc 216 and act 113 also get the door phone's Url as
						// target; the cast throws if that device is of another type.
						if (item.mFncSet.mFnc == 216 && item.mFncSet.Act == 113)
						{
							item.mTarget = ((TTVideoDoorPhone)mTable.GetScreenDevice(item.mFncSet.GetTTAdres())).Url;
						}
					}
					catch (Exception)
					{

					}
				}
			}
			return toRet;
		}

		internal List<byte> WriteScreenTableToBinaray(TftTable screen, AURUS_TFT_Interface ii)
		{
			try
			{
				// The section builders read mScreen from this field, so it is set before any of
				// them run.
				mScreen = screen;
				// Options come first because OptionsOffset, derived from their size, is added to
				// every device index computed afterwards.
				List<byte> optionBytes = GetOptionBytes(ii);
				// Integer division: 5088 option bytes give an OptionsOffset of 48.
				OptionsOffset = optionBytes.Count / DEVICE_LENGTH;

				List<byte> roomBytes = GetRoomBytes();
				// The skip marker is computed from the uncompressed room bytes and written after
				// their compressed form.
				List<byte> roomSkip = GetSkipBytes(roomBytes, 53000);

				// Fills mAdressen and assigns the room item indexes; the lookup table, favourites
				// and devices below all read them.
				List<byte> roomItemsBytes = GetRoomItemsBytes();
				List<byte> roomItemSkip = GetSkipBytes(roomItemsBytes, 40000);

				byte[] function_lookup = GetFunctionLookupTableBytes();
				List<byte> favoritesBytes = GetFavoritesBytes();
				// Must come last: it builds mExtraAdressen and writes extra-block pointers into
				// the mAdressen blocks before joining them.
				List<byte> devices = GetDevicesBytes();

				List<byte> toWrite = new List<byte>();

				// The size field adds the uncompressed option and device byte counts to a fixed
				// constant.
				int totalCapacity = 94358 + optionBytes.Count + devices.Count;
				toWrite.Add((byte)TIME_SETTINGS);
				byte[] capa = BitConverter.GetBytes(totalCapacity);
				// Array.Reverse turns BitConverter's little-endian output on the usual platforms
				// into big-endian, so 100000 becomes 0, 1, 134, 160.
				Array.Reverse(capa);
				toWrite.AddRange(capa);
				//Rooms
				toWrite.AddRange(CompressBytes(roomBytes));
				toWrite.AddRange(roomSkip);
				//RoomItems
				toWrite.AddRange(CompressBytes(roomItemsBytes));
				toWrite.AddRange(roomItemSkip);
				//LookupTable
				toWrite.AddRange(CompressBytes(function_lookup));
				//Favorites
				toWrite.AddRange(CompressBytes(favoritesBytes));
				//Options
				toWrite.AddRange(CompressBytes(optionBytes));
				//Devices
				toWrite.AddRange(CompressBytes(devices));

				// Prints the compressed room section to the console; it compresses roomBytes a
				// second time and does not change what is returned.
				PrintPacket(CompressBytes(roomBytes), "Rooms");
				return toWrite;
			}
			catch (Exception)
			{
				// Any exception from the builders is replaced by ScreenFileCreateException, and
				// the original exception is dropped.
				throw new ScreenFileCreateException();
			}
		}

		/// <summary>
		/// Splits the input into packets of at most 250 raw bytes. Each packet is a literal-length
		/// byte, a raw-length byte, then the literal bytes. A run of ten or more zeros at the end
		/// of a packet is dropped and counted only in the raw length; teller counts the zeros at
		/// the tail of temp. Example: 5, twelve zeros, 7 becomes 1,13,5 then 1,1,7. An empty input
		/// still gives one packet, 0,0.
		/// </summary>
		private List<byte> CompressBytes(IEnumerable<byte> total)
		{
			List<byte> toRet = new List<byte>();
			List<byte> temp = new List<byte>();
			int teller = 0;
			int max = 10;
			foreach (byte item in total)
			{
				//Start packet on 250 bytes size
				if (temp.Count == 250)
				{
					// At the size limit, a zero tail shorter than max stays as literal bytes, and
					// a longer one is trimmed by CompressPacket.
					if (teller < max)
						teller = 0;
					toRet.AddRange(CompressPacket(temp, teller));
					teller = 0;
					temp = new List<byte>();
				}
				if (item == 0)
				{
					temp.Add(item);
					teller++;
				}
				else
				{
					// A nonzero byte after fewer than max zeros keeps those zeros as literals in
					// the same packet.
					if (teller < max)
					{
						temp.Add(item);
						teller = 0;
					}
					else
					{
						// After max or more zeros, the packet ends here with its zero tail
						// trimmed, and this byte opens the next packet.
						toRet.AddRange(CompressPacket(temp, teller));
						temp = new List<byte>();
						temp.Add(item);
						teller = 0;
					}
				}
			}
			// The last packet follows the same rule: only a tail of max or more zeros is trimmed.
			if (teller < max)
				teller = 0;
			toRet.AddRange(CompressPacket(temp, teller));
			return toRet;
		}

		/// <summary>
		/// Emits 255 followed by the big-endian gap between lengte and the data length, or nothing
		/// when they are equal. Example: 1060 room bytes against 53000 give 51940, written as 255,
		/// 202, 228. The subtraction is cast to ushort, so data longer than lengte wraps around.
		/// </summary>
		private List<byte> GetSkipBytes(List<byte> data, ushort lengte)
		{
			List<byte> toRet = new List<byte>();
			ushort skip = (ushort)(lengte - data.Count);
			if (skip > 0)
			{
				toRet.Add(255);
				byte[] skip_bytes = BitConverter.GetBytes(skip);
				Array.Reverse(skip_bytes);
				toRet.AddRange(skip_bytes);
			}
			return toRet;
		}
		/// <summary>
		/// Changes the list it is given: it removes the last nulCount bytes, then puts the
		/// remaining byte count at index 0 and that count plus nulCount, the raw length, at index
		/// 1. Both fit in a byte because temp never exceeds 250 bytes.
		/// </summary>
		private List<byte> CompressPacket(List<byte> pakket, int nulCount)
		{
			pakket.RemoveRange(pakket.Count - nulCount, nulCount);
			pakket.Insert(0, (byte)pakket.Count);
			pakket.Insert(1, (byte)(pakket.Count - 1 + nulCount));

			return pakket;
		}

		/// <summary>
		/// The banner lines are always written; the bytes and the closing banner are written only
		/// while a debugger is attached.
		/// </summary>
		private void PrintPacket(List<byte> pakket, string Name)
		{
			Console.WriteLine("----------------------------------------------------------------");
			Console.WriteLine("Start packet: " + Name);
			Console.WriteLine("----------------------------------------------------------------");
			if (Debugger.IsAttached)
			{
				foreach (byte item in pakket)
				{
					Console.Write(item.ToString() + ", ");
				}
				Console.WriteLine();
				Console.WriteLine("----------------------------------------------------------------");
				Console.WriteLine("End packet: " + Name);
				Console.WriteLine("----------------------------------------------------------------");
				Console.WriteLine();
				Console.WriteLine();
			}
		}

		private List<byte> GetRoomBytes()
		{
			ushort item_index = 0;

			List<byte> toRet = new List<byte>();
			List<int> rooms = mScreen.GetAutoGeneratedPageList(true);

			foreach (var room in rooms)
			{
				toRet.AddRange(GetBytesForRoom(room, ref item_index));
			}

			List<int> regimes = mScreen.GetRegimePageList(true);
			foreach (var regime in regimes)
				toRet.AddRange(GetBytesForRegime((short)regime, ref item_index));


			return toRet;
		}

		/// <summary>
		/// Block layout: first item index, last item index, regime number, then the regime's
		/// display text in UTF-16; a failing text lookup leaves the name out. Example: itemIndex 7
		/// with 3 items gives 7 and 9 and moves itemIndex to 10. With zero items the last index is
		/// first minus one, which is 65535 when first is 0.
		/// </summary>
		private IEnumerable<byte> GetBytesForRegime(short regime, ref ushort itemIndex)
		{
			List<byte> toRet = new List<byte>();
			toRet.AddRange(BitConverter.GetBytes(itemIndex));
			itemIndex += (ushort)mScreen.GetItemCountForRegime(regime);
			toRet.AddRange(BitConverter.GetBytes((ushort)(itemIndex - 1)));
			toRet.AddRange(BitConverter.GetBytes(regime));
			try
			{
				toRet.AddRange(Encoding.Unicode.GetBytes(mTable.GetDisplayString(0, 69, regime)));
			}
			catch (Exception)
			{
			}
			EnsureDeviceLength(toRet);
			return toRet;
		}

		/// <summary>
		/// Same layout as a regime block, with the page's available icons in place of the regime
		/// number. Only IconRoomNotNeededException is caught for the name. The padding does not
		/// truncate, so a block already over 106 bytes makes the array size negative and fails the
		/// whole write.
		/// </summary>
		private IEnumerable<byte> GetBytesForRoom(int roomNr, ref ushort itemIndex)
		{

			List<byte> toRet = new List<byte>();
			toRet.AddRange(BitConverter.GetBytes(itemIndex));
			itemIndex += (ushort)mScreen.GetItemCountForRoom(roomNr);
			toRet.AddRange(BitConverter.GetBytes((ushort)(itemIndex - 1)));
			toRet.AddRange(BitConverter.GetBytes(mScreen.GetAvailableIconsOnPage(roomNr)));
			try
			{
				toRet.AddRange(Encoding.Unicode.GetBytes(mTable.GetRoomDisplayName(roomNr, true)));
			}
			catch (IconRoomNotNeededException)
			{

			}

			toRet.AddRange(new byte[DEVICE_LENGTH - toRet.Count]);
			return toRet;
		}

		/// <summary>
		/// Fills mAdressen from three sources in order: devices behind room items (audio zones also
		/// pull in their sources through CheckForExtraItems), page -1 addresses not yet present,
		/// and the energy management block. Positions are final only after that, so room item
		/// indexes are assigned last; a later insert into the sorted list would shift them.
		/// </summary>
		private List<byte> GetRoomItemsBytes()
		{
			mRoomItems = mScreen.GetRoomItems();
			mAdressen = new SortedList<TTAdres, List<byte>>(TTAdres.sortTFT());

			foreach (var roomItem in mRoomItems)
			{
				try
				{
					// An address shared by several room items gets one block; any exception while
					// building it is swallowed, and that address then has no block.
					if (!mAdressen.ContainsKey(roomItem.mAdres))
					{
						List<byte> dataToWrite = mTable.GetScreenDevice(roomItem.mAdres).GetScreenBytes(mTable.GetDemo());
						EnsureDeviceLength(dataToWrite);
						mAdressen.Add(roomItem.mAdres, dataToWrite);
						CheckForExtraItems(roomItem.mAdres);
					}

				}
				catch (Exception)
				{
				}
			}

			// Addresses on page -1, the list GetFavoritesBytes also uses, get a block built from
			// the address itself when no device block exists yet.
			List<TTAdres> tftItems = mScreen.GetItemsForPage(-1);
			foreach (TTAdres screenItemAdres in tftItems)
			{
				if (!mAdressen.ContainsKey(screenItemAdres))
				{
					List<byte> extraten = new List<byte>();
					extraten.AddRange(screenItemAdres.GetScreenBytes());
					extraten.AddRange(new byte[DEVICE_LENGTH - extraten.Count]);
					mAdressen.Add(screenItemAdres, extraten);
				}
			}

			List<byte> dataToWriteForDeviceProvider = mTable.mEnergyManagement.GetScreenBytes(mTable.GetDemo());
			EnsureDeviceLength(dataToWriteForDeviceProvider);
			// SortedList.Add throws on a key already present, so an energy management address
			// equal to another device's address fails the whole write.
			mAdressen.Add(mTable.mEnergyManagement.mAdres, dataToWriteForDeviceProvider);

			foreach (RoomItem item in mRoomItems)
			{
				// Example: position 3 in mAdressen with OptionsOffset 48 gives index 51.
				item.SetIndex(mAdressen.IndexOfKey(item.mAdres) + OptionsOffset);
			}

			List<byte> toRet = new List<byte>();

			foreach (var roomItem in mRoomItems)
				toRet.AddRange(roomItem.mBytes);

			return toRet;
		}


		/// <summary>
		/// Only function 31 adds anything: the zone's sources must be in mAdressen so
		/// AddExtraAudioZone can point at them later. Zones on an AVSoftInterface add each
		/// available source found in mTable.Audsources. Other zones add the sources at (0,119,1) to
		/// (0,119,8) without a key check, so Add throws for a second such zone; the caller's catch
		/// swallows this after the zone's own block is stored.
		/// </summary>
		private void CheckForExtraItems(TTAdres adr)
		{
			switch (adr.mFnc)
			{
				case 31:
					TTAudioZone zone = (TTAudioZone)mTable.GetScreenDevice(adr);
					if (zone != null)
					{
						InputInterface ii = mTable.GetInputInterface(zone);
						if (ii is AVSoftInterface)
						{
							int[] availableSources = zone.GetAvailableSources();
							foreach (var item in availableSources)
							{
								if (mTable.Audsources.ContainsKey(item))
								{
									TTAudioSource ts = mTable.Audsources[item];
									if (!mAdressen.ContainsKey(ts.mAdres))
									{
										mAdressen.Add(ts.mAdres, ts.GetScreenBytes());
									}
								}
							}
						}
						else
						{
							for (int i = 1; i < 9; i++)
							{
								TTAudioSource ts = (TTAudioSource)mTable.GetDevice(new TTAdres(0, 119, (short)(byte)i));
								mAdressen.Add(ts.mAdres, ts.GetScreenBytes());
							}

						}
					}
					break;
				default:
					break;
			}

		}

		/// <summary>
		/// Builds 510 bytes: 255 little-endian ushort slots, where slot f-1 holds the index of the
		/// first block in sorted order whose screen function is f, and unused slots stay 0.
		/// Example: keys with functions 5, 5, 31 and OptionsOffset 48 put 48 at bytes 8 and 9 and
		/// 50 at bytes 60 and 61.
		/// </summary>
		private byte[] GetFunctionLookupTableBytes()
		{
			byte[] toRet = new byte[255 * 2];
			List<byte> functions = new List<byte>();
			for (ushort i = 0; i < mAdressen.Count; i++)
			{
				if (!functions.Contains(mAdressen.Keys[i].GetScreenFunction()))
				{
					byte[] bytes = BitConverter.GetBytes((ushort)(i + OptionsOffset));
					bytes.CopyTo(toRet, (mAdressen.Keys[i].GetScreenFunction() - 1) * 2);
					functions.Add(mAdressen.Keys[i].GetScreenFunction());
				}
			}
			// Bytes 132 and 133 are the slot for screen function 67, the same value GetStringBytes
			// writes into text records; it is overwritten with STRING_START after the loop.
			BitConverter.GetBytes(STRING_START).CopyTo(toRet, 132);
			return toRet;
		}

		/// <summary>
		/// Maps each distinct page -1 address to its block index, lets mScreen encode them, and
		/// zero-pads the result to 848 bytes. More than 848 bytes from mScreen makes the padding
		/// size negative and fails the write.
		/// </summary>
		private List<byte> GetFavoritesBytes()
		{
			List<TTAdres> favs = mScreen.GetItemsForPage(-1);
			SortedList<TTAdres, ushort> toSend = new SortedList<TTAdres, ushort>();
			foreach (TTAdres item in favs)
			{
				if (!toSend.ContainsKey(item))
					toSend.Add(item, (ushort)(mAdressen.IndexOfKey(item) + OptionsOffset));
			}
			List<byte> toRet = mScreen.GetFavoritesBytes(toSend);
			toRet.AddRange(new byte[848 - toRet.Count]);
			return toRet;
		}
		

		/// <summary>
		/// Outputs every mAdressen block in sorted order, then every extra block, so a block's
		/// index is its position in this stream plus OptionsOffset.
		/// </summary>
		private List<byte> GetDevicesBytes()
		{
			BuildExtraAddressList();
			List<byte> toRet = new List<byte>();
			foreach (KeyValuePair<TTAdres, List<byte>> item in mAdressen)
			{
				try
				{
					toRet.AddRange(item.Value);
				}
				catch (Exception)
				{
					// A block whose AddRange throws, such as a null one, is replaced by 106 zeros
					// so later indexes stay aligned.
					toRet.AddRange(new byte[DEVICE_LENGTH]);
				}
			}
			foreach (KeyValuePair<TTAdres, byte[]> item in mExtraAdressen)
			{
				toRet.AddRange(item.Value);
			}
			return toRet;
		}

		/// <summary>
		/// Changes the list in place to exactly 106 bytes: a 120-byte list loses its last 14 bytes,
		/// and a 4-byte list gains 102 zeros.
		/// </summary>
		private void EnsureDeviceLength(List<byte> bytes)
		{
			if (bytes.Count > DEVICE_LENGTH)
				bytes.RemoveRange(DEVICE_LENGTH, bytes.Count - DEVICE_LENGTH);
			bytes.AddRange(new byte[DEVICE_LENGTH - bytes.Count]);
		}

		private List<byte> GetStringBytes(short nr, string text)
		{
			return GetStringBytes(nr, 0, text);
		}

		private List<byte> GetStringBytes(short opt1, byte opt2, string text)
		{
			return GetStringBytes(opt1, opt2, text, false);
		}

		/// <summary>
		/// Text block layout: opt1 as a little-endian short, the byte 67, opt2, then the text in
		/// ASCII or UTF-16, cut or padded to 106 bytes, so at most 51 UTF-16 characters fit.
		/// Example: opt1 7 with Jan gives 7, 0, 67, 0, 74, 0, 97, 0, 110, 0 and 96 zeros.
		/// </summary>
		private List<byte> GetStringBytes(short opt1, byte opt2, string text, bool ascii)
		{
			List<byte> toRet = new List<byte>();

			toRet.AddRange(BitConverter.GetBytes(opt1));
			toRet.Add(67);
			toRet.Add(opt2);
			if (ascii)
				toRet.AddRange(Encoding.ASCII.GetBytes(text));
			else
				toRet.AddRange(Encoding.Unicode.GetBytes(text));
			EnsureDeviceLength(toRet);
			return toRet;
		}

		/// <summary>
		/// Starts with one blank block under (0,0,0), so the first real extra block sits at
		/// OptionsOffset + mAdressen.Count + 1. It then visits mAdressen in sorted order and adds
		/// extra blocks for functions 31, 119, 217 and 218. SetExtraDevicePointer changes only
		/// bytes inside the stored lists, not the keys, so the enumeration over mAdressen.Keys
		/// stays valid.
		/// </summary>
		private void BuildExtraAddressList()
		{
			mExtraAdressen = new Dictionary<TTAdres, byte[]>();
			mExtraAdressen.Add(new TTAdres(0, 0, 0), new byte[DEVICE_LENGTH]);
			foreach (TTAdres item in mAdressen.Keys)
			{
				switch (item.mFnc)
				{
					case 31: AddExtraAudioZone(item); break;
					case 119: AddExtraAudioSource(item); break;
					case 217: AddExtraRGB(item); break;
					case 218: AddExtraCamera(item); break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// All function 217 devices share one colour block at (0,217,0): a 0 ushort, 217, three
		/// zeros, the colour count, a zero, then R, G and B of each colour as little-endian
		/// ushorts. The first device creates the block and points at it as the newest extra; later
		/// devices look up its position. With 8 header bytes and 6 bytes per colour, more than 16
		/// colours make the padding throw.
		/// </summary>
		private void AddExtraRGB(TTAdres adr)
		{
			TTAdres rgbAdr = new TTAdres(0, 217, 0);
			if (!mExtraAdressen.ContainsKey(rgbAdr))
			{
				List<byte> temp = new List<byte>();
				temp.AddRange(BitConverter.GetBytes((ushort)0));
				temp.Add(217);
				temp.Add(0);
				temp.Add(0);
				temp.Add(0);
				temp.Add((byte)mTable.GlbVar.mColors.Count);
				temp.Add(0);
				foreach (Color color in mTable.GlbVar.mColors)
				{
					temp.AddRange(BitConverter.GetBytes((ushort)color.R));
					temp.AddRange(BitConverter.GetBytes((ushort)color.G));
					temp.AddRange(BitConverter.GetBytes((ushort)color.B));
				}
				temp.AddRange(new byte[DEVICE_LENGTH - temp.Count]);
				mExtraAdressen.Add(rgbAdr, temp.ToArray());
				SetExtraDevicePointer(adr);
			}
			else
				SetExtraDevicePointer(adr, rgbAdr);
		}

		/// <summary>
		/// Fixes each of the device's extra blocks to 106 bytes, adds the first as the door phone
		/// block, then adds the rest in order right behind it. next_button starts one past where
		/// the door phone block lands, so the ushorts at bytes 6 to 9 point at the next two blocks.
		/// With more than three blocks, the third block's bytes 4 and 5 point at the fourth.
		/// Example: 48 options, 40 devices and 5 extras place the door phone at 93, the buttons at
		/// 94 and 95, and that pointer at 96.
		/// </summary>
		private void AddExtraCamera(TTAdres adr)
		{
			try
			{
				TTVideoDoorPhone item = (TTVideoDoorPhone)mTable.GetScreenDevice(adr);
				SortedList<TTAdres, List<byte>> bytes = item.GetExtraScreenBytes();
				for (int i = 0; i < bytes.Count; i++)
					EnsureDeviceLength(bytes.Values[i]);
				byte[] doorphonebytes = bytes.Values[0].ToArray();
				//Buttons

				int next_button = OptionsOffset + mAdressen.Count + mExtraAdressen.Count + 1;

				for (int i = 1; i <= 2; i++)
				{
					Array.Copy(BitConverter.GetBytes((ushort)next_button), 0, doorphonebytes, 6 + 2 * (i - 1), 2);
					next_button++;
				}
				mExtraAdressen.Add(bytes.Keys[0], doorphonebytes);
				SetExtraDevicePointer(adr);

				if (bytes.Count > 3)
				{
					bytes.Values[2].RemoveRange(4, 2);
					bytes.Values[2].InsertRange(4, BitConverter.GetBytes((ushort)next_button));
				}
				for (int i = 1; i < bytes.Count; i++)
				{
					mExtraAdressen.Add(bytes.Keys[i], bytes.Values[i].ToArray());
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Copies the zone's 106-byte block and writes one little-endian ushort per source from
		/// byte 6, each holding that source's block index. AVSoft zones use their available sources
		/// and write 0 for a source missing from mTable.Audsources. Other zones always use the
		/// eight sources at (0,119,1) to (0,119,8). The block is stored under the zone address, and
		/// the zone's device block points at it; any exception skips the zone.
		/// </summary>
		private void AddExtraAudioZone(TTAdres zoneAddress)
		{
			try
			{
				TTAudioZone item = (TTAudioZone)mTable.GetScreenDevice(zoneAddress);
				if (item != null)
				{
					List<byte> dataToAdd = item.GetScreenBytes(mTable.GetDemo());
					EnsureDeviceLength(dataToAdd);
					byte[] audioBytes = dataToAdd.ToArray();
					InputInterface ii = mTable.GetInputInterface(item);
					if (ii is AVSoftInterface)
					{
						int[] availableSources = item.GetAvailableSources();
						for (int i = 0; i < availableSources.Length; i++)
						{
							ushort lastValue = 0;
							try
							{
								TTAudioSource ts = mTable.Audsources[availableSources[i]];
								lastValue = (ushort)(mAdressen.IndexOfKey(ts.mAdres) + OptionsOffset);
							}
							catch (Exception)
							{
							}
							Array.Copy(
								BitConverter.GetBytes(lastValue),
								0,
								audioBytes,
								6 + 2 * i,
								2);
						}
					}
					else
					{
						for (int i = 0; i < 8; i++)
						{
							ushort lastValue = 0;

							TTAudioSource ts = (TTAudioSource)mTable.GetDevice(new TTAdres(0, 119, (short)(byte)(i + 1)));
							lastValue = (ushort)(mAdressen.IndexOfKey(ts.mAdres) + OptionsOffset);

							Array.Copy(
								BitConverter.GetBytes(lastValue),
								0,
								audioBytes,
								6 + 2 * i,
								2);
						}
					}
					mExtraAdressen.Add(zoneAddress, audioBytes);
					SetExtraDevicePointer(zoneAddress);
				}
			}
			catch (Exception)
			{
			}

		}
		/// <summary>
		/// Adds the audiosource with its preset buttons to the extra addresses
		/// </summary>
		/// <param name="adr"></param>
		private void AddExtraAudioSource(TTAdres adr)
		{
			TTAudioSource sourceContr = (TTAudioSource)mTable.GetDevice(adr);
			if (sourceContr == null) return;
			byte[] source = sourceContr.GetScreenBytes().ToArray();

			//AddPresetButtons
			int next_button = OptionsOffset + mAdressen.Count + mExtraAdressen.Count + 1;
			// next_button starts one past the index this source's block receives, so the ten
			// ushorts from byte 6 point at the ten preset blocks added right after it; nothing
			// else may be added between them.
			for (int i = 1; i < 11; i++)
			{
				Array.Copy(
					BitConverter.GetBytes((ushort)next_button),
					0,
					source,
					6 + 2 * (i - 1),
					2);
				next_button++;
			}
			mExtraAdressen.Add(adr, source);
			SetExtraDevicePointer(adr);

			Console.WriteLine("Writing presets for source: " + sourceContr.Name);

			for (int i = 1; i < 11; i++)
			{
				AddExtraAudioPreset(sourceContr.GetPresetDisplayName(i));
			}
		}

		/// <summary>
		/// Adds name of preset to address item of type audiosource.
		/// </summary>
		/// <param name="name">real name or empty string</param>
		private void AddExtraAudioPreset(string name)
		{
			Console.WriteLine("preset name = '" + name + "'");
			// Each preset takes the first free key (0,119,n) from 10 upward, so the first source's
			// presets get 10 to 19 and the next source's get 20 to 29.
			short button = 10;
			while (mExtraAdressen.ContainsKey(new TTAdres(0, 119, button)))
				button++;
		
			TTAdres adr = new TTAdres(0, 119, button);
			
			// Block layout: the key number as a ushort, 119, three zeros, then the name in UTF-16,
			// cut to 106 bytes, so at most 50 characters remain.
			List<byte> temp = new List<byte>();
			temp.AddRange(BitConverter.GetBytes((ushort)button));
			temp.Add(119);
			temp.Add(0);
			temp.Add(0);
			temp.Add(0);
			temp.AddRange(Encoding.Unicode.GetBytes(name));
			if (temp.Count > DEVICE_LENGTH) temp = temp.GetRange(0, DEVICE_LENGTH);
			temp.AddRange(new byte[DEVICE_LENGTH - temp.Count]);
			
			mExtraAdressen.Add(adr, temp.ToArray());
		}

		/// <summary>
		/// Points adr's device block at the extra block added last. Example: 48 options, 40 devices
		/// and 3 extras give 90.
		/// </summary>
		private void SetExtraDevicePointer(TTAdres adr)
		{
			int extraIndex = OptionsOffset + mAdressen.Count + mExtraAdressen.Count - 1;
			SetExtraDevicePointer(adr, (ushort)extraIndex);
		}

		/// <summary>
		/// Finds extra by counting its position in mExtraAdressen, in the same enumeration order
		/// GetDevicesBytes writes. If extra is absent, counter ends at the count, one past the last
		/// block.
		/// </summary>
		private void SetExtraDevicePointer(TTAdres adr, TTAdres extra)
		{
			int counter = 0;
			foreach (TTAdres item in mExtraAdressen.Keys)
			{
				if (item.Equals(extra))
				{
					break;
				}
				counter++;
			}
			counter += OptionsOffset + mAdressen.Count;
			SetExtraDevicePointer(adr, (ushort)counter);
		}

		/// <summary>
		/// Writes the pointer as a little-endian ushort into bytes 4 and 5 of adr's block in
		/// mAdressen, so adr must already have a block there.
		/// </summary>
		private void SetExtraDevicePointer(TTAdres adr, ushort pointer)
		{
			byte[] bytes = BitConverter.GetBytes(pointer);
			mAdressen[adr][4] = bytes[0];
			mAdressen[adr][5] = bytes[1];
		}

		/// <summary>
		/// Builds a general block (short 1, 67, 0, display timeout, LED byte, screen saver type and
		/// options), then date formatting options, user change settings and energy settings. Text
		/// blocks numbered 0 to 93 follow, built through GetStringBytes. Their count sets
		/// OptionsOffset, so adding or removing one here shifts every device index.
		/// </summary>
		private List<byte> GetOptionBytes(AURUS_TFT_Interface ii)
		{
			ResourceManager ifDefRm = new ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(ProsoftNames).Assembly);
			ResourceManager serverRm = new ResourceManager("be.cyladex.resources.Resources.Servus", typeof(ProsoftNames).Assembly);
			List<byte> toRet = new List<byte>();
			toRet.AddRange(BitConverter.GetBytes((short)1));
			toRet.Add(67);
			toRet.Add(0);
			toRet.AddRange(BitConverter.GetBytes((short)ii.GetDisplayTimeOut()));
			toRet.Add(ii.getLedSettings());
			toRet.Add((byte)ii.GetScreenSaver().ScreenSaverType);
			toRet.AddRange(ii.GetScreenSaver().GetOptions());

			EnsureDeviceLength(toRet);

			toRet.AddRange(TTScreenSaver.GetDateFormattingOptions((byte)TIME_SETTINGS));
			toRet.AddRange(GetUserChangesOptions());
			toRet.AddRange(GetEnergySettings());

			string[] days = TTScreenSaver.GetDayNames();
			// Day entries 1 to 6 are written first and entry 0 last, each with the clock table
			// value of the same index as opt2.
			toRet.AddRange(GetStringBytes(0, mTable.GlbVar.getClockTable(1), days[1]));
			toRet.AddRange(GetStringBytes(1, mTable.GlbVar.getClockTable(2), days[2]));
			toRet.AddRange(GetStringBytes(2, mTable.GlbVar.getClockTable(3), days[3]));
			toRet.AddRange(GetStringBytes(3, mTable.GlbVar.getClockTable(4), days[4]));
			toRet.AddRange(GetStringBytes(4, mTable.GlbVar.getClockTable(5), days[5]));
			toRet.AddRange(GetStringBytes(5, mTable.GlbVar.getClockTable(6), days[6]));
			toRet.AddRange(GetStringBytes(6, mTable.GlbVar.getClockTable(0), days[0]));

			string[] months = TTScreenSaver.GetMonthNames();
			toRet.AddRange(GetStringBytes(7, months[0]));
			toRet.AddRange(GetStringBytes(8, months[1]));
			toRet.AddRange(GetStringBytes(9, months[2]));
			toRet.AddRange(GetStringBytes(10, months[3]));
			toRet.AddRange(GetStringBytes(11, months[4]));
			toRet.AddRange(GetStringBytes(12, months[5]));
			toRet.AddRange(GetStringBytes(13, months[6]));
			toRet.AddRange(GetStringBytes(14, months[7]));
			toRet.AddRange(GetStringBytes(15, months[8]));
			toRet.AddRange(GetStringBytes(16, months[9]));
			toRet.AddRange(GetStringBytes(17, months[10]));
			toRet.AddRange(GetStringBytes(18, months[11]));

			// The email blocks fill numbers 20 to 26; the first one carries the SMTP port in place
			// of a number.
			toRet.AddRange(GetEmailBytes());
			// GetString returns null for a name missing from the resources, and encoding null
			// throws, which fails the whole write.
			toRet.AddRange(GetStringBytes(27, serverRm.GetString("Configuration")));
			toRet.AddRange(GetStringBytes(28, serverRm.GetString("Autobus_address")));
			toRet.AddRange(GetStringBytes(29, serverRm.GetString("Network_Configuration")));
			toRet.AddRange(GetStringBytes(30, serverRm.GetString("Technical_Password")));
			toRet.AddRange(GetStringBytes(31, serverRm.GetString("Password")));
			toRet.AddRange(GetStringBytes(32, serverRm.GetString("Address")));
			toRet.AddRange(GetStringBytes(33, serverRm.GetString("Connecting_To_Camera")));
            toRet.AddRange(GetStringBytes(34, serverRm.GetString("Network_Com_Error")));
            toRet.AddRange(GetStringBytes(35, serverRm.GetString("Favorites")));

			toRet.AddRange(GetStringBytes(36, serverRm.GetString("Display_off")));
			toRet.AddRange(GetStringBytes(37, ifDefRm.GetString("Snooze")));
			toRet.AddRange(GetStringBytes(38, ifDefRm.GetString("Clear")));

			toRet.AddRange(GetStringBytes(39, serverRm.GetString("OFF")));
            toRet.AddRange(GetStringBytes(40, serverRm.GetString("Window_Open")));
            toRet.AddRange(GetStringBytes(41, serverRm.GetString("COOL")));
			toRet.AddRange(GetStringBytes(42, serverRm.GetString("HEAT")));
            toRet.AddRange(GetStringBytes(43, serverRm.GetString("AUTO")));
            toRet.AddRange(GetStringBytes(44, serverRm.GetString("HEATP")));
            toRet.AddRange(GetStringBytes(45, serverRm.GetString("VENT")));
            toRet.AddRange(GetStringBytes(46, serverRm.GetString("STOP")));
            toRet.AddRange(GetStringBytes(47, serverRm.GetString("DRY")));

			toRet.AddRange(GetStringBytes(48, serverRm.GetString("Measuring")));

			toRet.AddRange(GetStringBytes(49, serverRm.GetString("Year")));
			toRet.AddRange(GetStringBytes(50, serverRm.GetString("DAY_OF_Month")));
			toRet.AddRange(GetStringBytes(51, serverRm.GetString("Month")));
			toRet.AddRange(GetStringBytes(52, serverRm.GetString("IP_ADDRESS")));
			toRet.AddRange(GetStringBytes(53, serverRm.GetString("SubNetMask")));
			toRet.AddRange(GetStringBytes(54, serverRm.GetString("DefaultGateway")));
			toRet.AddRange(GetStringBytes(55, serverRm.GetString("DNS_SERVER")));
			toRet.AddRange(GetStringBytes(56, serverRm.GetString("MAC_ADDRESS")));
			toRet.AddRange(GetStringBytes(57, serverRm.GetString("SerialNr")));
			toRet.AddRange(GetStringBytes(58, serverRm.GetString("Version")));
			toRet.AddRange(GetStringBytes(59, serverRm.GetString("BusVoltage")));
			toRet.AddRange(GetStringBytes(60, serverRm.GetString("Demo")));
			toRet.AddRange(GetStringBytes(61, serverRm.GetString("TFT_RESET")));
			toRet.AddRange(GetStringBytes(62, serverRm.GetString("TFT_UPGRADE")));
			toRet.AddRange(GetStringBytes(63, serverRm.GetString("OK")));
			toRet.AddRange(GetStringBytes(64, serverRm.GetString("Date")));
			toRet.AddRange(GetStringBytes(65, serverRm.GetString("Time")));
			toRet.AddRange(GetStringBytes(66, serverRm.GetString("CLOCK_REPEAT")));
			toRet.AddRange(GetStringBytes(67, serverRm.GetString("YES")));
			toRet.AddRange(GetStringBytes(68, serverRm.GetString("NO")));
			toRet.AddRange(GetStringBytes(69, serverRm.GetString("ConfirmCancel")));
			toRet.AddRange(GetStringBytes(70, serverRm.GetString("ChangesLost")));
			toRet.AddRange(GetStringBytes(71, serverRm.GetString("REP_ONCE")));
			toRet.AddRange(GetStringBytes(72, serverRm.GetString("REP_MIN")));
			toRet.AddRange(GetStringBytes(73, serverRm.GetString("REP_HOUR")));
			toRet.AddRange(GetStringBytes(74, serverRm.GetString("REP_WORKDAY")));
			toRet.AddRange(GetStringBytes(75, serverRm.GetString("REP_WEEKEND")));
			toRet.AddRange(GetStringBytes(76, serverRm.GetString("REP_WEEK")));
			toRet.AddRange(GetStringBytes(77, serverRm.GetString("Save")));
			toRet.AddRange(GetStringBytes(78, serverRm.GetString("DoNotSave")));
			// The prompt is split near its middle across text blocks 79 and 80.
			string[] splittedCh = GetSplittedString(serverRm.GetString("WantToSave"));
			toRet.AddRange(GetStringBytes(79, splittedCh[0]));
			toRet.AddRange(GetStringBytes(80, splittedCh[1]));
			toRet.AddRange(GetStringBytes(81, serverRm.GetString("MailSent")));
			toRet.AddRange(GetStringBytes(82, serverRm.GetString("MailSnapShot")));
			toRet.AddRange(GetStringBytes(83, serverRm.GetString("MailError")));
			toRet.AddRange(GetStringBytes(84, serverRm.GetString("InvalidHost")));
			//NoChart message toevoegen
			toRet.AddRange(GetStringBytes(85, serverRm.GetString("NoChart")));
			toRet.AddRange(GetStringBytes(86, serverRm.GetString("IP_Dynamic")));

			toRet.AddRange(GetStringBytes(87, serverRm.GetString("EnergyToday")));
			toRet.AddRange(GetStringBytes(88, serverRm.GetString("EnergyCurrent")));
			toRet.AddRange(GetStringBytes(89, serverRm.GetString("EnergyCurrentCurrency")));
			
			toRet.AddRange(GetStringBytes(90, serverRm.GetString("ErrorCameraDNS")));
			toRet.AddRange(GetStringBytes(91, serverRm.GetString("ErrorStillImage")));
			toRet.AddRange(GetStringBytes(92, serverRm.GetString("ErrorImageStream")));
			toRet.AddRange(GetStringBytes(93, serverRm.GetString("ResendMail")));

			return toRet;
		}
		
		/// <summary>
		/// Looks for the space closest to the middle, checking middle + i before middle - i, and
		/// splits there, dropping the space. Example: abc def gh has middle 5; at i = 2, index 7 is
		/// a space, giving abc def and gh. If no space is found, or only one at index 0, the whole
		/// text is returned with an empty second part.
		/// </summary>
		private string[] GetSplittedString(string toSplit)
		{
			string[] toRet = new string[2];
			try
			{
				int middle = toSplit.Length / 2;
				int split = 0;
				for (int i = 0; i < middle; i++)
				{
					if (toSplit[middle + i] == ' ')
					{
						split = middle + i;
						break;
					}
					if (toSplit[middle - i] == ' ')
					{
						split = middle - i;
						break;
					}
				}
				if (split != 0)
				{
					toRet[0] = toSplit.Substring(0, split);
					toRet[1] = toSplit.Substring(split + 1);
					return toRet;
				}
			}
			catch (Exception)
			{
			}
			toRet[0] = toSplit;
			toRet[1] = "";
			return toRet;
		}

		/// <summary>
		/// Block layout: 0, 0, 67, then 255 when the currency goes first or 0 otherwise, then two
		/// zeros. The maximum production and consumption follow, with two zeros each when there are
		/// no producers or consumers. The currency followed by /h in UTF-16 comes last, fixed to
		/// 106 bytes.
		/// </summary>
		private IEnumerable<byte> GetEnergySettings()
		{
			List<byte> toRet = new List<byte>();
			toRet.Add(0);
			toRet.Add(0);
			toRet.Add(67);
			if(mTable.mEnergyManagement.CurrencyFirst)
				toRet.Add(255);
			else
				toRet.Add(0);
			toRet.Add(0);
			toRet.Add(0);
			if (mTable.mEnergyManagement.HasProducers())
				toRet.AddRange(BitConverter.GetBytes(mTable.mEnergyManagement.MaxProduction));
			else
			{
				toRet.Add(0);
				toRet.Add(0);
			}
			if (mTable.mEnergyManagement.HasConsumers())
				toRet.AddRange(BitConverter.GetBytes(mTable.mEnergyManagement.MaxConsumption));
			else
			{
				toRet.Add(0);
				toRet.Add(0);
			}
			string curr = mTable.mEnergyManagement.Currency + "/h";
			toRet.AddRange(Encoding.Unicode.GetBytes(curr));
			EnsureDeviceLength(toRet);

			return toRet;
		}

		private IEnumerable<byte> GetUserChangesOptions()
		{
			List<byte> toRet = new List<byte>();
			toRet.Add(0);
			toRet.Add(0);
			toRet.Add(67);
			toRet.Add(Convert.ToByte(mScreen.EnableConfiguration));
			toRet.AddRange(BitConverter.GetBytes((short)2780));
			toRet.AddRange(BitConverter.GetBytes((short)3030));

			List<int> regimePages = mScreen.GetRegimePageList(true);
			if (regimePages.Count == 0)
			{
				for (int i = 0; i < 4; i++)
					toRet.Add(0);
			}
			else
			{
				List<int> autoGenPages = mScreen.GetAutoGeneratedPageList(true);

				//AnimationPage = autoGenenratedPages.Count
				byte[] animationPage = BitConverter.GetBytes((short)autoGenPages.Count);

				byte[] regimePage = BitConverter.GetBytes((short)(autoGenPages.Count + regimePages.Count - 1));
				toRet.AddRange(animationPage);
				toRet.AddRange(regimePage);
			}

			EnsureDeviceLength(toRet);
			return toRet;
		}

		/// <summary>
		/// Writes ASCII blocks: the server with the SMTP port as opt1 and the recipient count as
		/// opt2, the sender name as 20, the sender address as 21, then recipients from 22. The
		/// second loop pads with blank blocks up to 26, so at least five recipient blocks are
		/// written. The server name is left blank when it equals one fixed host name.
		/// </summary>
		private IEnumerable<byte> GetEmailBytes()
		{
			List<byte> toRet = new List<byte>();
			string[] recipients = mScreen.GetEmailRecipientsAsArray();
			toRet.AddRange(GetStringBytes((short)mTable.GlbVar.SmtpPort, (byte)recipients.Length, mTable.GlbVar.SmtpServer == "cloud.cyladex.example" ? "" :  mTable.GlbVar.SmtpServer, true));
			toRet.AddRange(GetStringBytes(20, 0, mTable.GlbVar.EmailSenderName, true));
			toRet.AddRange(GetStringBytes(21, 0, mTable.GlbVar.EmailSenderAdres, true));
            int i = 0;
            for (; i < recipients.Length; i++)
                toRet.AddRange(GetStringBytes((short)(22 + i), 0, recipients[i], true));
            for (; i < 5; i++)
                toRet.AddRange(GetStringBytes((short)(22 + i), 0, "", true));

			return toRet;
		}
	}
}
