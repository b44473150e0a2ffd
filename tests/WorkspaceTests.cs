using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.prosoft;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Classes.cloud.Models;
using NBTTABLE;
using Xunit;

namespace Tests
{
	public class WorkspaceTests
	{
		// The workspace the factory builds (Program.Main) saves a new project with its writer (FormMain.SaveNBT) and
		// loads it again through its DoipTableManager by NbtLoaderService (the open path): rooms, unit, flags, local
		// and general moods, outputs, an input's function and an e-mail message's address come back (the F and + lines
		// are read back by the codes the writer puts there), and the open is written to the workspace's log folder.
		[Fact]
		public void NewProjectIsSavedAndOpensAgain()
		{
			var workspace = (ProsoftWorkspaceContext)WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			var table = new DoipTable(5);
			workspace.DoipTableManager.DoipTable = table;
			table.InitTabel();
			int roomKey = table.RoomFree();
			table.rooms.Add(roomKey, new Room("Kitchen"));
			table.Centrales[1].Name = "Unit one";
			table.flags.Add(3, new TTFlag("Night", 3));
			table.localmoods.Add(4, new TTLocalMood("Evening", 4, 8));
			var mood = new TTGeneralMood("All evening", 1, 2, false);
			table.generalmoods.Add(mood.GetHashCode(), mood);
			var relays = new OutputInterface("Relays", (int)be.cyladex.nbtbase.constants.Interfaces.TDS13500, new BusAdres(1, 1, 5), 1, 0, 0, 0);
			relays.mRelays[0].Name = "Lamp";
			table.ointerfaces.Add(relays.Address.GetHashCode(), relays);
			var inputs = table.CreateInterface((int)be.cyladex.nbtbase.constants.Interfaces.DIGINP, table.Centrales[1]);
			table.InputInterfaces.Add(inputs.Address.GetHashCode(), inputs);
			inputs.GetButtonAtIndex(0).SetSFncSet(new be.cyladex.nbtbase.classes.TTFncSet(15, 3, 1));
			var mail = new TTMessage("Door", 1) { mMessageType = TTMessage.EMAIL };
			mail.mEMailAdressen.Add("alarm@example.com");
			table.messages.Add(1, mail);

			string file = Path.Combine(Path.GetTempPath(), "prosoft-test-" + Guid.NewGuid().ToString("N") + ".nbt");
			try
			{
				Assert.True(workspace.DoipWriter.WriteToDisk(file, workspace.DoipTableManager, workspace.IconConfigurationRepository));

				workspace.DoipTableManager.DoipTable = new DoipTable(3);
				new NbtLoaderService().LoadFile(file, workspace.WorkFolderService, workspace, "3.0.0.0", "");

				DoipTable back = workspace.DoipTableManager.DoipTable;
				Assert.Equal(5, back.mSystem);
				Assert.Equal("Kitchen", back.rooms[roomKey].Name);
				Assert.Equal("Unit one", back.Centrales[1].Name);
				Assert.Equal("Night", back.flags[3].Name);
				Assert.Equal("Evening", back.localmoods[4].Name);
				Assert.Equal("All evening", back.generalmoods[mood.GetHashCode()].Name);
				Assert.Equal("Lamp", back.ointerfaces[relays.Address.GetHashCode()].mRelays[0].Name);
				var button = back.InputInterfaces[inputs.Address.GetHashCode()].GetButtonAtIndex(0);
				Assert.Equal(15, button.kort.mFnc);
				Assert.Equal(3, button.kort.Load);
				Assert.Equal("alarm@example.com", back.messages[1].mEMailAdressen.Single());

				// The open is logged in the workspace's log file, named after the workspace.
				string logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CYLADEX", "PROSOFT", "LOGS");
				string logged = "";
				for (int i = 0; i < 50 && !logged.Contains("Successfully created new doip table"); i++)
				{
					System.Threading.Thread.Sleep(100);
					var log = new DirectoryInfo(logs).GetFiles("*" + workspace.Id + "*").FirstOrDefault();
					if (log != null)
						using (var reader = new StreamReader(new FileStream(log.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
							logged = reader.ReadToEnd();
				}
				Assert.Contains("Successfully created new doip table", logged);
			}
			finally
			{
				File.Delete(file);
				workspace.Dispose();
			}
		}

		// Linking a project to a cloud installation merges the installation's users: a table user found by e-mail
		// that already carries the cloud's id for it is the same user, and takes the system integrator role in place.
		[Fact]
		public void CloudUserMatchedByEmailTakesItsRoleInPlace()
		{
			var workspace = (ProsoftWorkspaceContext)WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			try
			{
				var table = new DoipTable(5);
				workspace.DoipTableManager.DoipTable = table;
				table.InitTabel();
				var user = new be.cyladex.nbtfile.users.User { Name = "Anna", EmailAddress = "anna@example.org", mId = 3 };
				table.users.Users.Add(user);
				var cloudUser = new InstallationUser { IdInProsoft = 3, Roles = new List<string> { "si" }, User = new User { Email = "anna@example.org" } };

				typeof(ProsoftDoipTableManager).GetMethod("MergeSystemIntigratorUser", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(workspace.DoipTableManager, new object[] { new InstallationInfo(), new[] { cloudUser } });

				Assert.Same(user, table.users.Users.Single(u => u.EmailAddress == "anna@example.org"));
				Assert.True(user.IsSystemIntegrator);
			}
			finally
			{
				workspace.Dispose();
			}
		}

		// A table whose central-unit list is replaced by a new one: a unit of the new list that gets a new public
		// address drops the connection the workspace keeps for its serial number.
		[Fact]
		public void UnitOfAReplacedCentralUnitListDropsItsConnectionOnANewAddress()
		{
			var workspace = (ProsoftWorkspaceContext)WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			try
			{
				var table = new DoipTable(5);
				workspace.DoipTableManager.DoipTable = table;
				var unit = new CentralUnit(1, 0, "Unit one", "1234", "", "", 0, 0);
				table.Centrales = new be.cyladex.nbtbase.classes.TTSortedList<int, CentralUnit> { { 1, unit } };
				workspace.CentralUnitConnections[1234] = null;

				unit.PublicIp = "10.0.0.2";

				Assert.False(workspace.CentralUnitConnections.ContainsKey(1234));
			}
			finally
			{
				workspace.Dispose();
			}
		}

		// A project of the old format (its table as the formatter writes it, between the "K&N" 3.0.0.0 marks) opens with
		// its room, while one whose payload is a type no project table holds (a Hashtable) is refused by the reader's
		// binder before that type is made.
		[Fact]
		public void AnOldFormatProjectOpensAndOneHoldingAnotherTypeIsRefused()
		{
			var workspace = (ProsoftWorkspaceContext)WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			string file = Path.Combine(Path.GetTempPath(), "prosoft-test-" + Guid.NewGuid().ToString("N") + ".nbt");
			Action<object> write = payload =>
			{
				using (var stream = File.Create(file))
				{
					stream.Write(new byte[] { 75, 38, 78, 3, 0, 0, 0, 5 }, 0, 8);
					new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, payload);
					stream.Write(new byte[] { 75, 38, 78 }, 0, 3);
				}
			};
			try
			{
				var tables = new Tables(5);
				tables.rooms.Add(1, new NBTTABLE.Room("Kitchen"));
				write(tables);
				new NbtLoaderService().LoadFile(file, workspace.WorkFolderService, workspace, "3.0.0.0", "");
				Assert.Equal("Kitchen", workspace.DoipTableManager.DoipTable.rooms[1].Name);

				write(new System.Collections.Hashtable());
				Assert.Throws<System.Runtime.Serialization.SerializationException>(() => new NbtLoaderService().LoadFile(file, workspace.WorkFolderService, workspace, "3.0.0.0", ""));
			}
			finally
			{
				File.Delete(file);
				workspace.Dispose();
			}
		}

		// A card file's list (what the card import reads with the card binder) comes back with its card, while a file
		// whose payload is a type no card file holds (a Hashtable) is refused before that type is made.
		[Fact]
		public void ACardListIsReadAndAnotherTypeInACardFileIsRefused()
		{
			var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			var stream = new MemoryStream();
			var cards = new Belvevik.ClsCards();
			cards.Add(new Belvevik.ClsCard("Front door", 1234));
			formatter.Serialize(stream, cards);
			formatter.Serialize(stream, new System.Collections.Hashtable());
			stream.Position = 0;
			formatter.Binder = new Belvevik.Vers0ToVers1Bind();

			Assert.Equal("Front door", ((Belvevik.ClsCard)((Belvevik.ClsCards)formatter.Deserialize(stream))[0]).Name);
			Assert.Throws<System.Runtime.Serialization.SerializationException>(() => formatter.Deserialize(stream));
		}

		// A record the export writer cannot write (here its file is already closed) is not silently dropped: the
		// failure reaches the writer's caller, whose save then reports it.
		[Fact]
		public void ARecordTheExportCannotWriteFailsTheWrite()
		{
			string file = Path.Combine(Path.GetTempPath(), "prosoft-test-" + Guid.NewGuid().ToString("N") + ".ini");
			try
			{
				var writer = new be.cyladex.nbtfile.classes.NbtStreamWriter(file);
				writer.Close();
				var writeData = typeof(be.cyladex.nbtfile.classes.NbtStreamWriter).GetMethod("WriteData", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object[]) }, null);

				var failure = Assert.Throws<TargetInvocationException>(() => writeData.Invoke(writer, new object[] { new object[] { "G", 1 } }));
				Assert.IsType<ObjectDisposedException>(failure.InnerException);
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
