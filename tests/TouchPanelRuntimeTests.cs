using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using be.cyladex.nbtbase.classes;
using Cyladex.SmartCommunication;
using Cyladex.SmartLogic;
using Xunit;

namespace Tests
{
	// The touch-panel program's parts that run without WPF.
	public class TouchPanelRuntimeTests
	{
		// Cyladex.SmartCommunication: a request goes out as STX, length, body and checksum; before the central unit has
		// granted a licence, function requests send nothing.
		[Fact]
		public void TelegramPortFramesRequestsAndHoldsFunctionsUntilLicensed()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			var accept = listener.AcceptTcpClientAsync();

			var tdsPort = new Tds_Port("127.0.0.1", port, "normaltest", false, 0);
			Assert.True(tdsPort.Connect("test"));
			Assert.True(accept.Wait(5000));
			using (var client = accept.Result)
			{
				Assert.Equal(0, tdsPort.FunctionSet(1, 2, 3, 255));
				Task.Run(() => tdsPort.InterfaceGet(1, 2, 3));

				var frame = new byte[7];
				var stream = client.GetStream();
				stream.ReadTimeout = 5000;
				int read = 0;
				while (read < frame.Length)
					read += stream.Read(frame, read, frame.Length - read);

				Assert.Equal(new byte[] { 2, 6, Tds_Port.CCTAIT, 1, 2, 3, (byte)(2 + 6 + Tds_Port.CCTAIT + 1 + 2 + 3) }, frame);
				Assert.False(tdsPort.mActivated);
			}
			tdsPort.Close();
			listener.Stop();
		}

		// Cyladex.SmartLogic: a pulse meter with no unit (the default) shows a value too long for six characters as HIGH.
		[Fact]
		public void PulseMeterWithoutUnitShowsALongValueAsHigh()
		{
			var meter = new Sensor("Water", 8, new[] { 20 }, new[] { 1 }, new[] { 0 }, new[] { 0 }, 1, "", "", 1, false, 1, 1);

			Assert.Equal("HIGH", meter.GetDisplayVal(1234567.8));
		}

		// Cyladex.SmartLogic: the reference list gives a device the items that show it and asks its starting state (one
		// group per unit and function, the panel's own function 216 left out). Behind the licence step, as
		// the unit reports once running: its report on a motor comes off the installation's queue, leaves
		// the starting-state requests, and the motor's update, as the window makes it, gives its position.
		[Fact]
		public void BehindTheLicenceStepAMotorsReportGivesItsItemsThePosition()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var inst = new Installation("installation", "1") { mServerName = "127.0.0.1", mPortNr = ((IPEndPoint)listener.LocalEndpoint).Port };
			var motor = new TTAdres(1, 6, 3);
			inst.mMotors.Add(motor, new Motor("Blind", "Open", "Closed", MotorArrows.ARROW_UP, MotorArrows.ARROW_DOWN, 0, 100));
			var table = new GuiTable(false);
			table.mInstallations.Add(inst);
			table.mPages.Add(new TTPage("Ground", "", Color.Black, 0));
			foreach (byte fnc in new byte[] { 6, 6, 216 })
				table.mPages[0].mItems.Add(new Item(1, fnc, 3, 0, 0, 0, null, 0, "", false, false, 32, 32, 0, 0, 50, 20, "Blind", 0, false, Rectangle.Empty, false, false, "", -1, false, inst));

			table.BuildReferenceList();

			Assert.Equal(2, inst.mDeviceRefs[motor].Count);
			Assert.Equal(new List<int> { 3 }, inst.mGroupInvalid.Single(g => g.Key == (1 << 16 | 6)).Value);
			Assert.Single(inst.mGroupInvalid);

			var queue = new TDSQueue();
			var accept = listener.AcceptTcpClientAsync();
			inst.OpenConnection(queue);
			Assert.True(accept.Wait(5000));
			using (var unit = accept.Result)
			{
				// Extended report of unit 1, function 6, number 3, no error: direction, running, protection, position 40.
				var frame = new byte[] { 2, 12, Tds_Port.CCTEOR, 1, 6, 0, 3, 0, 0, 0, 0, 40, 0 };
				frame[12] = (byte)frame.Sum(b => b);
				unit.GetStream().Write(frame, 0, frame.Length);
				var pop = Task.Run(() => queue.pop());
				Assert.True(pop.Wait(5000));
				var report = (ReportMessage)pop.Result;

				Assert.Equal(NbtConstants.EXT_REPORT_COMMAND, report.mCommand);
				inst.mMotors[report.mAdres].Update(report.mErr, report.mData);
				Assert.Equal("40%", inst.mMotors[report.mAdres].PositionText);
				Assert.Empty(inst.mGroupInvalid);
			}
			inst.StopCommunication();
			listener.Stop();
		}
	}
}
