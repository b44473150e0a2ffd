using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using be.cyladex.communication;
using be.cyladex.communication.Interfaces;
using be.cyladex.communication.socket;
using be.cyladex.dalitable.prototcol;
using be.cyladex.dalitable.prototcol.Discoverer;
using be.cyladex.dalitable.prototcol.Service;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft;
using be.cyladex.prosoft.Communication;
using Xunit;

namespace Tests
{
	// A central unit's TDS port as the test plays it on 127.0.0.1: frames 02 LEN body CHK, from 250 body
	// bytes on 02 FF HI LO body CHK; CHK is the sum of the plain bytes before it; body and CHK are XORed
	// with the key. It answers each keep-alive (0B) with 0D.
	sealed class TdsUnit : IDisposable
	{
		private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
		public Socket Socket;
		public byte Key;
		public TestLicence Licence;

		public TdsUnit(byte key) { Key = key; _listener.Start(); }

		public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

		public void Accept()
		{
			Socket = _listener.AcceptSocket();
			Socket.ReceiveTimeout = 10000;
		}

		// A socket manager as the program's ConnectionFactory makes it, with the licence provider the test gives.
		public TdsSocketConnectionManager Connect()
		{
			Licence = new TestLicence(Key);
			var manager = new TdsSocketConnectionManager("127.0.0.1", Port, "000012345", Licence, false, 10, 1);
			Accept();
			return manager;
		}

		public static byte[] Frame(byte key, params byte[] body)
		{
			var head = body.Length < 250 ? new[] { (byte)2, (byte)(body.Length + 2) } : new byte[] { 2, 0xFF, (byte)((body.Length + 4) >> 8), (byte)(body.Length + 4) };
			var frame = head.Concat(body).Concat(new[] { (byte)head.Concat(body).Sum(b => b) }).ToArray();
			for (int i = head.Length; i < frame.Length; i++) frame[i] ^= key;
			return frame;
		}

		public void Send(bool xor, params byte[] body) { Socket.Send(Frame(xor ? Key : (byte)0, body)); }

		private byte[] Take(int n)
		{
			var buffer = new byte[n];
			for (int got = 0, r; got < n; got += r)
				if ((r = Socket.Receive(buffer, got, n - got, SocketFlags.None)) == 0) throw new SocketException();
			return buffer;
		}

		public byte[] ReadFrame()
		{
			while (Take(1)[0] != 2) { }
			var head = new List<byte> { 2, Take(1)[0] };
			if (head[1] == 0xFF) head.AddRange(Take(2));
			return head.Concat(Take(head[1] == 0xFF ? (head[2] << 8 | head[3]) - 3 : head[1] - 1)).ToArray();
		}

		// The body of the next frame that is not a keep-alive, its checksum checked.
		public byte[] Read()
		{
			while (true)
			{
				var frame = ReadFrame();
				int start = frame[1] == 0xFF ? 4 : 2;
				var plain = frame.Select((b, i) => i < start ? b : (byte)(b ^ Key)).ToArray();
				Assert.Equal(plain[plain.Length - 1], (byte)plain.Take(plain.Length - 1).Sum(b => b));
				var body = plain.Skip(start).Take(plain.Length - start - 1).ToArray();
				if (body.Length != 1 || body[0] != 0x0B) return body;
				Socket.Send(new byte[] { 0x0D });
			}
		}

		public void Dispose()
		{
			if (Socket != null) Socket.Close();
			_listener.Stop();
		}
	}

	// The licence provider the test gives for what follows the licence step (the program's ProsoftLicenseProvider signs
	// with the withheld key): it keeps the unit's request and answers with the licence string unsigned.
	sealed class TestLicence : ILicenseProvider
	{
		public TestLicence(byte key) { EncryptionKey = key; }
		public int ConnectionId { get { return 0; } }
		public byte EncryptionKey { get; private set; }
		public byte[] Request { get; private set; }
		public void InitializeLicense(byte[] request) { Request = request; }

		public byte[] GetLicenseMessage()
		{
			return Encoding.ASCII.GetBytes("\rTDS10012/Normal/000012345/-1/;");
		}
	}

	public class TdsSocketConnectionTests
	{
		private static void Until(Func<bool> condition) { Assert.True(SpinWait.SpinUntil(condition, 10000)); }

		// The licence request, then frames both ways with the provider's key: short and long, checksum,
		// and a frame with a wrong checksum dropped.
		[Fact]
		public void FramesRoundTripWithTheKey_BehindLicence()
		{
			using (var unit = new TdsUnit(0x5A))
			{
				var manager = unit.Connect();
				var licence = unit.Licence;
				var reports = new List<string>();
				manager.ExtReport += (cen, fnc, ld, err, data) => reports.Add($"{cen} {fnc} {ld} {err} {BitConverter.ToString(data)}");
				manager.LogReport += text => reports.Add(text);

				unit.Send(false, 0x0D, 0x00, 0x00, 0x30, 0x39);
				Assert.Equal(licence.GetLicenseMessage(), unit.Read());
				Assert.Equal(new byte[] { 0x00, 0x00, 0x30, 0x39 }, licence.Request);
				Until(() => manager.ConnectionStatus == ConnectionStatus.Running);

				manager.SendFunctionGet(1, 2, 0x0304);
				Assert.Equal(new byte[] { 0x02, 0x07, 0x5C, 0x5B, 0x58, 0x59, 0x5E, 0x43 }, unit.ReadFrame());
				var data = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
				manager.SendInterfaceMessage(1, 2, 7, data);
				Assert.Equal(new byte[] { 0x16, 1, 2, 7 }.Concat(data).ToArray(), unit.Read());

				var bad = TdsUnit.Frame(unit.Key, 0x10, 1, 2, 0, 5, 0, 9);
				bad[bad.Length - 1] ^= 1;
				unit.Socket.Send(bad);
				unit.Send(true, 0x10, 1, 2, 0x01, 0x03, 0, 7, 8);
				var log = "INFO " + new string('x', 300);
				unit.Send(true, new byte[] { 0x0C }.Concat(Encoding.UTF8.GetBytes(log)).ToArray());
				Until(() => reports.Count == 2);
				Assert.Equal(new[] { "1 2 259 0 07-08", log }, reports);
				manager.Dispose();
			}
		}

		// The licence request as the program meets it: its ConnectionFactory (Direct; internal, so reached by
		// reflection) makes the socket manager with ProsoftLicenseProvider and TdsProsoftSignProvider and turns on
		// the unit's logs. The key is withheld: signing throws, nothing answers the unit, the connection never runs.
		[Fact]
		public void LicenceRequestFailsOnTheWithheldKey()
		{
			using (var unit = new TdsUnit(0))
			using (var workspace = WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests"))
			{
				var central = new CentralUnit(1, 0, "Unit one", "000012345", "", "127.0.0.1", unit.Port - 1, 0);
				var create = typeof(ConnectionFactory).GetMethod("GetTdsCentralConnection", BindingFlags.NonPublic | BindingFlags.Static);
				var manager = (ITdsConnectionService)create.Invoke(null, new object[] { workspace, ConnectionMode.Direct, central, 10012, 1 });
				unit.Accept();
				Assert.Equal(new byte[] { 0x03, 0xFF, 0xFF }, unit.Read());
				Assert.Equal(new byte[] { 0x03, 0xFE, 0xFF }, unit.Read());

				var failures = new List<LogEntry>();
				using (manager.LogStream.Subscribe(e => { if (e.StackTrace != null) lock (failures) failures.Add(e); }))
				{
					unit.Send(false, 0x0D, 0x00, 0x00, 0x30, 0x39);
					Until(() => { lock (failures) return failures.Count > 0; });
				}
				Assert.Contains("TdsProsoftSignProvider.GetSignedKey", failures[0].StackTrace);
				Assert.Equal(ConnectionStatus.Connected, manager.ConnectionStatus);
				Assert.Equal(0, unit.Socket.Available);

				// What it sends still is XORed with the key the provider took from the request: its 4 bytes XORed.
				unit.Key = 0x00 ^ 0x00 ^ 0x30 ^ 0x39;
				manager.SendFunctionLog(1, 0);
				Assert.Equal(new byte[] { 0x03, 0x01, 0x00 }, unit.Read());
				manager.Dispose();
			}
		}

		// Once the unit answers Licensed, its report frames become the manager's events; another licence
		// result closes.
		[Fact]
		public void ReportFramesBecomeEvents_BehindLicence()
		{
			using (var unit = new TdsUnit(0x33))
			{
				var manager = unit.Connect();
				var events = new List<string>();
				Func<string, TDSPortReportEventHandler> on = name => data => events.Add(name + " " + BitConverter.ToString(data));
				manager.ExtReport += (cen, fnc, ld, err, data) => events.Add($"ext {cen} {fnc} {ld} {err} {BitConverter.ToString(data)}");
				manager.InterfaceReport += on("interface");
				manager.InterfaceMessageListReport += list => events.Add("list " + string.Join(",", list.Select(x => x.GetTdsNumber())));
				manager.UpgradeReport += on("upgrade");
				manager.InterfaceMessageReport += on("message");
				manager.CloudStatusReport += on("cloud");
				manager.LogReport += text => events.Add("log " + text);
				manager.InterfaceMemoryProgressReport += m => events.Add($"memory {m.AutoBusAdress} {m.TotalProgramMemoryBytesSent}/{m.TotalProgramMemoryBytesToSend} {m.ProgramMemoryProgressStatus}");

				unit.Send(false, 0x0E, (byte)LicenseResult.Licensed);
				Until(() => manager.ConnectionStatus == ConnectionStatus.Running);
				unit.Send(true, 0x10, 1, 2, 0x01, 0x03, 0, 7, 8);
				unit.Send(true, 0x05, 1, 2, 7, 0, 0x35, 0x35);
				unit.Send(true, 0x18, 7, 1, 2, 7, 0, 0x35, 0x35, 7, 1, 3, 9, 0, 0x36, 0xF1);
				unit.Send(true, 0x12, 4, 1, 2, 7, 0);
				unit.Send(true, 0x16, 1, 2, 7, 0, 2, 0x55);
				unit.Send(true, new byte[] { 0x0C }.Concat(Encoding.UTF8.GetBytes("1700000000;WARNING flash low")).ToArray());
				unit.Send(true, 0x86, 1, 2, 7, 0, 0x35, 0x35, 0, 0, 0x10, 0, 0, 0, 0x08, 0, 4);
				unit.Send(true, 0x17, 1);
				unit.Send(true, 0x0E, (byte)LicenseResult.NotLicensed);
				Until(() => manager.ConnectionStatus == ConnectionStatus.Closed);

				Assert.Equal(new[] {
					"ext 1 2 259 0 07-08", "interface 01-02-07-00-35-35",
					"interface 01-02-07-00-35-35", "interface 01-03-09-00-36-F1", "list 13621,14065",
					"upgrade 04-01-02-07-00", "message 01-02-07-00-02-55", "log 1700000000;WARNING flash low",
					"memory 7 2048/4096 4", "cloud 01" }, events);
				manager.Dispose();
			}
		}

		// A DALI ballast as the bus simulation holds it.
		sealed class Ballast { public int Short = 0xFF, Random; public bool Selected, Withdrawn; }

		// The DALI bus behind the TDS13621 interface at central 1, bus 2, address 7: two ballasts share short
		// address 2, one has none. The unit answers each query frame 16 [1,2,7,00,a,c,01] with
		// 16 [1,2,7,00,status,value]: 0 nobody, 2 one answer, 3 a collision.
		[Fact]
		public void Tds13621DiscoveryAddressesTheBus_BehindLicence()
		{
			var ballasts = new[] { new Ballast { Short = 2 }, new Ballast { Short = 2 }, new Ballast() };
			var rng = new Random(13621);
			int dtr = 0, search = 0;
			var sessions = new List<byte>();
			Func<byte, byte, List<int>> dali = (a, c) =>
			{
				var answers = new List<int>();
				var found = ballasts.Where(b => b.Selected && !b.Withdrawn);
				switch (a)
				{
					case 0xA1: foreach (var b in ballasts) b.Selected = false; break;
					case 0xA3: dtr = c; break;
					case 0xA5:
						foreach (var b in ballasts.Where(b => c == 0 || (c == 0xFF && b.Short == 0xFF) || c == (b.Short << 1 | 1))) { b.Selected = true; b.Withdrawn = false; }
						break;
					case 0xA7: foreach (var b in ballasts.Where(b => b.Selected)) b.Random = rng.Next(1 << 24); break;
					case 0xB1: search = search & 0x00FFFF | c << 16; break;
					case 0xB3: search = search & 0xFF00FF | c << 8; break;
					case 0xB5: search = search & 0xFFFF00 | c; break;
					case 0xA9: answers.AddRange(found.Where(b => b.Random <= search).Select(b => 0xFF)); break;
					case 0xAB: foreach (var b in found.Where(b => b.Random == search).ToList()) b.Withdrawn = true; break;
					case 0xB7: foreach (var b in found.Where(b => b.Random == search)) b.Short = c == 0xFF ? 0xFF : c >> 1; break;
					case 0xBB: answers.AddRange(found.Where(b => b.Random == search).Select(b => b.Short << 1 | 1)); break;
					default:
						if ((a & 1) == 0) break;
						foreach (var b in ballasts.Where(b => a == 0xFF || (a < 0x80 && b.Short == a >> 1)).ToList())
						{
							if (c == 0x80) b.Short = dtr == 0xFF ? 0xFF : dtr >> 1;
							else if (c == 145) answers.Add(0xFF);
							else if (c == 153) answers.Add(6);
							else if (c == 151) answers.Add(1);
						}
						break;
				}
				return answers;
			};
			var record = new byte[] { 1, 2, 7, 0, 0x35, 0x35 }.Concat(new byte[19]).ToArray();

			using (var unit = new TdsUnit(0x21))
			{
				var manager = unit.Connect();
				unit.Send(false, 0x0E, (byte)LicenseResult.Licensed);
				Until(() => manager.ConnectionStatus == ConnectionStatus.Running);
				var serving = new Thread(() =>
				{
					try
					{
						while (true)
						{
							var m = unit.Read();
							if (m[0] == 0x05 && m[1] == 0)
								unit.Send(true, new byte[] { 0x18, 26 }.Concat(record).Concat(new byte[] { 7, 1, 3, 9, 0, 0x36, 0xF1 }).ToArray());
							else if (m[0] == 0x05)
								unit.Send(true, new byte[] { 0x05 }.Concat(record).ToArray());
							else if (m[0] == 0x16 && m.Length == 5)
								sessions.Add(m[4]);
							else if (m[0] == 0x16 && m[7] == 1)
							{
								var answers = dali(m[5], m[6]);
								unit.Send(true, 0x16, 1, 2, 7, 0, (byte)(answers.Count == 0 ? 0 : answers.Count == 1 ? 2 : 3), (byte)answers.FirstOrDefault());
							}
							else if (m[0] == 0x16)
								dali(m[5], m[6]);
						}
					}
					catch (Exception) { unit.Dispose(); }
				}) { IsBackground = true };
				serving.Start();

				var connections = new TTSortedList<int, ITdsConnectionService>();
				connections.Add(1, manager);
				var discoverer = new DaliDeviceDiscoverer(connections, IntPtr.Zero);
				var info = Assert.Single(discoverer.GetDaliDeviceInfos());
				Assert.Equal("TDS13621 (A2 I07)", info.DisplayString);
				var service = DaliDeviceServiceFactory.CreateDaliDeviceService(info);
				Assert.True(service.IsDeviceConnected());

				var found = service.GetAndDiscoverDaliLoads(new StatusCounter()).ToList();

				Assert.Equal(new[] { 0, 1, 2 }, found.Select(x => (int)x.Adress).OrderBy(x => x).ToArray());
				Assert.All(found, x => Assert.Equal(6, x.Type));
				Until(() => sessions.Count == 2);
				Assert.Equal(new byte[] { 1, 2 }, sessions);
				Assert.Equal(new[] { 0, 1, 2 }, ballasts.Select(b => b.Short).OrderBy(x => x).ToArray());
				service.Dispose();
				discoverer.Dispose();
				manager.Dispose();
			}
		}
	}
}
