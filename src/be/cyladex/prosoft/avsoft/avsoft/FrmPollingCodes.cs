/*
 * A dialog for editing a device's polling (query) codes in a grid. The constructor stores cloned
 * copies of the caller's codes, then InitForm builds one row per zone. Each row holds either up to
 * 145 hex byte cells or a single ASCII text cell, picked by the device's IsHexProtocol flag.
 * Ctrl+V or Shift+Insert pastes tab- and CRLF-separated text into the grid. OK rebuilds the list
 * from the grid, and GetResult hands it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.prosoft.avsoft.avsoft.classes;
using be.cyladex.irtable.irtable;
using System.Resources;

namespace be.cyladex.prosoft.avsoft.avsoft {
	public partial class FrmPollingCodes : Form {
		/// <summary>
		/// Filled with Clone results of the caller's codes; OK clears it and refills it from the
		/// grid.
		/// </summary>
		private List<SerialCode> mSerialQueryCodeList = new List<SerialCode>();
		private SerialTypeAV mDevice;
		/// <summary>
		/// Row count reported by the device; OK reads exactly this many rows back.
		/// </summary>
		private int RowsNr;
		private ASCIIEncoding ascii = new ASCIIEncoding();
		/// <summary>
		/// Used to name every rebuilt code "QUERY" followed by this number.
		/// </summary>
		private int mQueryID = 0;

		private ResourceManager RmText;

		public FrmPollingCodes(List<SerialCode> SerialQueryCodeList, SerialTypeAV Device, int QueryID) {
			InitializeComponent();

			RmText = new ResourceManager("be.cyladex.prosoft.avsoft.resources.ReceiveCodes", typeof(be.cyladex.prosoft.avsoft.resources.ReceiveCodes).Assembly);

			this.AcceptButton = pnlOKCancel.OKButton;
			this.pnlOKCancel.OKButton.Click += new EventHandler(OKButton_Click);
			this.CancelButton = pnlOKCancel.CancelButton;
			this.pnlOKCancel.CancelButton.Click += new EventHandler(CancelButton_Click);

			mDevice = Device;

			for (int i = 0; i < SerialQueryCodeList.Count; ++i) {
				// The as-cast gives null if Clone returns something other than a SerialCode.
				mSerialQueryCodeList.Add(SerialQueryCodeList[i].Clone() as SerialCode);
			}

			mQueryID = QueryID;

			InitForm();
		}

		private void InitForm() {
			try {
				if (mSerialQueryCodeList.Count != 0) {
					// The name box takes its text from the first code only; an empty list or empty
					// name leaves it as designed.
					if (mSerialQueryCodeList[0].DispName != "") {
						this.txtSerialCodeName.Text = mSerialQueryCodeList[0].DispName;
					}
				}


				// If the list holds more codes than this count, the Rows[i] lookups further down
				// throw, and the empty catch leaves the remaining rows unfilled.
				RowsNr = mDevice.GetCodeCountForPollingCode();
				this.dgvRequestCodes.Rows.Clear();
				this.dgvRequestCodes.Columns.Clear();
				DataGridViewColumn dc = new DataGridViewColumn(new DataGridViewTextBoxCell());
				dc.HeaderText = RmText.GetString("ZoneNr");
				dc.ReadOnly = true;
				dc.Name = "ClmnID";
				dc.Visible = true;
				dc.Width = 100;
				this.dgvRequestCodes.Columns.Add(dc);
				this.dgvRequestCodes.Rows.Add(RowsNr);
				if (mDevice.IsHexProtocol) {
					for (int i = 0; i < 145; i++) //CodesPerZoneNr
					{
						DataGridViewTextBoxColumn codeColumn = new DataGridViewTextBoxColumn();
						codeColumn.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
						codeColumn.FillWeight = 100;
						codeColumn.MaxInputLength = 2; //One hex byte can have two chars
						codeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
						codeColumn.HeaderText = (i + 1).ToString();
						// The zone column sits at index 0, so these names run Clmn1 to Clmn145.
						codeColumn.Name = "Clmn" + dgvRequestCodes.ColumnCount.ToString();
						codeColumn.Width = 30;
						this.dgvRequestCodes.Columns.Add(codeColumn);
					}
				} else {
					DataGridViewColumn codeColumn = new DataGridViewColumn(new DataGridViewTextBoxCell());
					codeColumn.HeaderText = RmText.GetString("AsciiCode");
					codeColumn.Name = "ClmnAscii";
					codeColumn.Visible = true;
					codeColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
					this.dgvRequestCodes.Columns.Add(codeColumn);
				}
				for (int i = 0; i < RowsNr; ++i) {
					dgvRequestCodes.Rows[i].Cells[0].Value = (i + 1).ToString();
				}
				if (mDevice.IsHexProtocol) {
					for (int i = 0; i < mSerialQueryCodeList.Count; i++) {
						byte[] byteString = mSerialQueryCodeList[i].GetBytesForSerialCodePart(1);
						for (int j = 0; j < byteString.Length; j++) {
							// Byte j lands in cell 1 + j, past the zone column; a code longer than
							// 145 bytes throws here and ends the filling.
							dgvRequestCodes.Rows[i].Cells[1 + j].Value = HexCodec.ByteToHexString(byteString[j]);
						}
					}
				} else {
					for (int i = 0; i < mSerialQueryCodeList.Count; i++) {
						byte[] values = mSerialQueryCodeList[i].GetBytesForSerialCodePart(1);
						this.dgvRequestCodes.Rows[i].Cells[1].Value = ascii.GetString(values);
					}
				}

				this.dgvRequestCodes.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;

			} catch (Exception) {
			}
		}

		private void dtgv_KeyDown(object sender, KeyEventArgs e) {
			if (e.Control && (e.KeyCode == Keys.C || e.KeyCode == Keys.Insert)) {
				// Stores the grid under a custom format name, while paste below reads only plain
				// text.
				Clipboard.SetData("ttSerialCode", dgvRequestCodes);
			}


			if ((e.Control && e.KeyCode == Keys.V) || (e.Shift && e.KeyCode == Keys.Insert)) {
				String stringValue = "";

				if (Clipboard.ContainsText()) {
					stringValue = Clipboard.GetText(TextDataFormat.Text);
				}

				// "0A\t1B\r\n0C" gives two rows, ["0A","1B"] and ["0C"], pasted from the
				// selection's top-left.
				string[] rows = stringValue.Split(new string[] { "\r\n" }, StringSplitOptions.None);

				int CellRow = -1, Cellcol = -1;

				// The anchor is the smallest row index and smallest column index, each taken
				// independently; with nothing selected both stay -1, so every write throws and is
				// ignored.
				foreach (DataGridViewCell dgvclick in dgvRequestCodes.SelectedCells) {
					if (dgvclick.RowIndex < CellRow || CellRow == -1)
						CellRow = dgvclick.RowIndex;

					if (dgvclick.ColumnIndex < Cellcol || Cellcol == -1)
						Cellcol = dgvclick.ColumnIndex;
				}

				for (int i = 0; i < rows.Length; i++) {
					DataGridViewCell tmpCell = null;
					String[] cols = rows[i].Split(new char[] { '\t' });

					try {
						for (int j = 0; j < cols.Length; ++j) {
							try {
								// Cells past the grid's edge throw and are skipped, so the paste
								// is clipped to the grid.
								DataGridViewCell currentCell = dgvRequestCodes.Rows[CellRow + i].Cells[Cellcol + j];

								// Column 0 holds the zone number and is never overwritten.
								if (currentCell != null && currentCell.ColumnIndex != 0) {
									currentCell.Value = cols[j];
									tmpCell = currentCell;
								}
							} catch (Exception) { }
						}
					} catch (Exception) { }
				}
			}
		}

		#region Eventhandlers
		private void CancelButton_Click(object sender, EventArgs e) {
			DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void OKButton_Click(object sender, EventArgs e) {
			pnlOKCancel.OKButton.Focus();   //Focus the ok button because else focus is in a textbox and current changes don't trigger lostfocus
											//No name of the query code filled in
			if (txtSerialCodeName.Text.Trim().Equals("")) {
				TTMessageBox.Show(RmText.GetString("MsbText4"));
			} else {
				DialogResult = DialogResult.OK;
				mSerialQueryCodeList.Clear();
				// Only rows whose first code cell has a value become codes; the zone number i + 1
				// is passed as the last constructor argument.
				for (int i = 0; i < RowsNr; i++) {
					if (dgvRequestCodes.Rows[i].Cells[1].Value != null) {
						//Name the querycode QUERYXXXXXX with the querycode id XXXXXX
						SerialCode sc = new SerialCode("QUERY" + mQueryID.ToString(), txtSerialCodeName.Text, "AMP", (i + 1).ToString());

						//Add a part --> send
						sc.AddSerialCodePart(mDevice.SerialOutputType, "SND", 1, null, true);

						// Unlike InitForm, this branch chooses on IsAsciiProtocol.
						if (mDevice.IsAsciiProtocol) {
							sc.SetCodeBytesForSerialCodePart(1, ascii.GetBytes(dgvRequestCodes.Rows[i].Cells[1].Value.ToString()));
						} else {
							List<byte> tmpCode = new List<byte>();
							// Reads bytes left to right and stops at the first empty cell or a
							// value whose conversion throws; cells "0A","1B",empty,"FF" give two
							// bytes.
							for (int j = 1; j < dgvRequestCodes.Columns.Count; j++) {
								try {
									if (dgvRequestCodes.Rows[i].Cells[j].Value != null) {
										tmpCode.Add(HexCodec.HexStringToByte(dgvRequestCodes.Rows[i].Cells[j].Value.ToString()));
									} else { break; }
								} catch (Exception) { break; }
							}
							sc.SetCodeBytesForSerialCodePart(1, tmpCode.ToArray());
						}
						mSerialQueryCodeList.Add(sc);
					}
				}
				this.Close();
			}
		}

		/// <summary>
		/// Holds the rebuilt list after OK, or the cloned input codes if OK never succeeded.
		/// </summary>
		public List<SerialCode> GetResult() {
			return mSerialQueryCodeList;
		}
		#endregion
	}

}
