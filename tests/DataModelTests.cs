using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.CurveConfiguration;
using be.cyladex.prosoft;
using NBTTABLE;
using be.cyladex.prosoft.Classes;
using Xunit;

namespace Tests
{
	public class DataModelTests
	{
		// File > Export libraries and Import libraries (FormMain): the shared settings library is packed into a
		// zip by the workspace's writer and put back in its place by the reader.
		[Fact]
		public void LibraryExportedToZipIsImportedBack()
		{
			string common = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CYLADEX", "PROSOFT");
			Directory.CreateDirectory(common);
			string settings = Path.Combine(common, "Settings.xml");
			string before = File.Exists(settings) ? File.ReadAllText(settings) : null;
			string zip = Path.Combine(Path.GetTempPath(), "prosoft-library-" + Guid.NewGuid().ToString("N") + ".zip");
			var workspace = (ProsoftWorkspaceContext)WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			try
			{
				File.WriteAllText(settings, "<Settings>library of this PC</Settings>");
				workspace.DoipWriter.ExportSettings(zip);
				File.Delete(settings);

				workspace.DoipReader.ImportSettings(zip, new DoipTable(5));

				Assert.Equal("<Settings>library of this PC</Settings>", File.ReadAllText(settings));
			}
			finally
			{
				if (before != null) File.WriteAllText(settings, before); else File.Delete(settings);
				File.Delete(zip);
				workspace.Dispose();
			}
		}

		// Edit > Functions, Delete on a flag, the confirmation cancelled (DoipTable.DeleteFunction): the flag stays and a
		// button bound to it keeps its function.
		[Fact]
		public void ACancelledFunctionDeleteKeepsTheFunctionAndItsBindings()
		{
			var table = new DoipTable(5);
			table.InitTabel();
			table.flags.Add(3, new TTFlag("Night", 3));
			var inputs = table.CreateInterface((int)be.cyladex.nbtbase.constants.Interfaces.DIGINP, table.Centrales[1]);
			table.InputInterfaces.Add(inputs.Address.GetHashCode(), inputs);
			inputs.GetButtonAtIndex(0).SetSFncSet(new TTFncSet(15, 3, 1));
			var driver = new UiDriver();
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().LastOrDefault();
				if (top != null && top.GetType().Name == "MessageBoxForm") top.Close();
			};
			driver.Start();
			try
			{
				Assert.False(table.DeleteFunction(15, 3));
			}
			finally
			{
				driver.Stop();
			}
			Assert.True(table.flags.ContainsKey(3));
			Assert.Equal(15, inputs.GetButtonAtIndex(0).kort.mFnc);
			Assert.Equal(3, inputs.GetButtonAtIndex(0).kort.Load);
		}

		// The input form edits a clone of the security zones (FormInputDef) and puts it in the table on OK only: a zone
		// renamed in the clone keeps its name in the table.
		[Fact]
		public void ARenamedSecurityZoneInAClonedListLeavesTheTableAsItWas()
		{
			var zones = new ObjectList<int, SecZone>();
			zones.Add(1, new SecZone("Garage"));
			var copy = zones.Clone();
			copy[1].Name = "Shed";
			Assert.Equal("Garage", zones[1].Name);
		}

		// Options > OK completes the edited daylight curve again (FormOption.btnOK_Click): the fillers it already has
		// stay flat at the kelvin where the first segment starts and the last one stops.
		[Fact]
		public void ACompletedCurveKeepsItsFillersFlatAtTheJoints()
		{
			var generator = new SinusCurveConfiguratorGenerator();
			var items = generator.AutoCompleteConfiguration(new List<SinusCurveConfigurationItem>
			{
				new SinusCurveConfigurationItem { StartTime = 420, StopTime = 840, StartKelvin = 2700, StopKelvin = 6500 },
				new SinusCurveConfigurationItem { StartTime = 840, StopTime = 1260, StartKelvin = 6500, StopKelvin = 2700 },
			});
			items[1].StartKelvin = 3000;
			items[2].StopKelvin = 3200;

			items = generator.AutoCompleteConfiguration(items);

			Assert.Equal(new short[] { 3000, 3000 }, new[] { items[0].StartKelvin, items[0].StopKelvin });
			Assert.Equal(new short[] { 3200, 3200 }, new[] { items[3].StartKelvin, items[3].StopKelvin });
		}

		// The GUI icon library keeps its icons in folders below "GUI Icons"; one three levels deep must come back
		// in its place after export and import.
		[Fact]
		public void DeepLibraryIconIsImportedBackInItsFolder()
		{
			string common = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CYLADEX", "PROSOFT");
			string top = Path.Combine(common, "GUI Icons", "test-" + Guid.NewGuid().ToString("N"));
			string icon = Path.Combine(top, "Lights", "lamp.png");
			string zip = Path.Combine(Path.GetTempPath(), "prosoft-library-" + Guid.NewGuid().ToString("N") + ".zip");
			var workspace = (ProsoftWorkspaceContext)WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(icon));
				File.WriteAllText(icon, "lamp");
				workspace.DoipWriter.ExportSettings(zip);
				Directory.Delete(top, true);

				workspace.DoipReader.ImportSettings(zip, new DoipTable(5));

				Assert.Equal("lamp", File.ReadAllText(icon));
			}
			finally
			{
				if (Directory.Exists(top)) Directory.Delete(top, true);
				File.Delete(zip);
				workspace.Dispose();
			}
		}

		// Setup > a card reader moved to another bus address (DoipTable.ChangeAddresForInputInterface) while access is
		// managed by groups: the group's rule for that reader follows it to the new address.
		[Fact]
		public void AGroupAccessRuleFollowsACardReaderToItsNewAddress()
		{
			var table = new DoipTable(5);
			table.InitTabel();
			var reader = table.CreateInterface(25, table.Centrales[1]);
			int oldKey = reader.Address.GetHashCode();
			table.InputInterfaces.Add(oldKey, reader);
			table.users.mGroups[0].AccessRules.Add(new be.cyladex.nbtfile.users.AccessRule(oldKey, true, null, null));

			table.ChangeAddresForInputInterface(oldKey, oldKey + 1);

			Assert.Equal(oldKey + 1, table.users.mGroups[0].AccessRules[0].ReaderKey);
		}

		// A counter function whose outputs sit in slots 0 and 2 is saved and opened again: the outputs come back in
		// slots 0 and 1, each with its own delay.
		[Fact]
		public void CounterDelaysOfSparseOutputsSurviveSaveAndOpen()
		{
			var workspace = (ProsoftWorkspaceContext)WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			var table = new DoipTable(5);
			workspace.DoipTableManager.DoipTable = table;
			table.InitTabel();
			var counter = new TTLocalMood("Stairs", 2, 9);
			counter.mOutput[0] = new TTFncSet(1, 1, 1, 0, 255, 0);
			counter.mOutput[2] = new TTFncSet(1, 2, 1, 0, 255, 0);
			counter.mDelay[0] = 5;
			counter.mDelay[2] = 7;
			table.timedlmoods.Add(2, counter);
			string file = Path.Combine(Path.GetTempPath(), "prosoft-test-" + Guid.NewGuid().ToString("N") + ".nbt");
			try
			{
				Assert.True(workspace.DoipWriter.WriteToDisk(file, workspace.DoipTableManager, workspace.IconConfigurationRepository));
				workspace.DoipTableManager.DoipTable = new DoipTable(3);
				new NbtLoaderService().LoadFile(file, workspace.WorkFolderService, workspace, "3.0.0.0", "");

				TTLocalMood back = workspace.DoipTableManager.DoipTable.timedlmoods[2];
				Assert.Equal(2, back.mOutput[1].Load);
				Assert.Equal(new[] { 5, 7 }, back.mDelay.Take(2));
			}
			finally
			{
				File.Delete(file);
				workspace.Dispose();
			}
		}

		// A general mood that dims the last dimmer (504, named, on a TDS13609 whose dimmers are 497 to 504) to 40 %
		// is saved and opened again: the level comes back.
		[Fact]
		public void GeneralMoodLevelOfTheLastDimmerSurvivesSaveAndOpen()
		{
			var workspace = (ProsoftWorkspaceContext)WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			var table = new DoipTable(5);
			workspace.DoipTableManager.DoipTable = table;
			table.InitTabel();
			var address = table.GetNextIOAdress(table.Centrales.Values[0], true);
			var dimmers = new OutputInterface((int)be.cyladex.nbtbase.constants.Interfaces.TDS13609, address, 0, 497, 0, 0, "");
			dimmers.mDimmers[7].Name = "Hall";
			table.ointerfaces.Add(address.GetHashCode(), dimmers);
			var mood = new TTGeneralMood("Evening", 1, 3, false);
			mood.SetDlvl(504, 40, 1);
			table.generalmoods.Add(mood.GetHashCode(), mood);
			string file = Path.Combine(Path.GetTempPath(), "prosoft-test-" + Guid.NewGuid().ToString("N") + ".nbt");
			try
			{
				Assert.True(workspace.DoipWriter.WriteToDisk(file, workspace.DoipTableManager, workspace.IconConfigurationRepository));
				workspace.DoipTableManager.DoipTable = new DoipTable(3);
				new NbtLoaderService().LoadFile(file, workspace.WorkFolderService, workspace, "3.0.0.0", "");

				Assert.Equal(40, workspace.DoipTableManager.DoipTable.generalmoods[mood.GetHashCode()].GetDlvl(504, 1));
			}
			finally
			{
				File.Delete(file);
				workspace.Dispose();
			}
		}

		// A function selector's tunable-white button (FncSelector) on a set stored without brightness (254): the
		// user ticks "Set brightness"; the dialog offers the default 100 %, so OK does not store "no brightness" again.
		[Fact]
		public void TickingBrightnessInTheTunableWhiteDialogOffersTheDefaultBrightness()
		{
			using (var dialog = new be.cyladex.nbtfile.userControls.TunableWhiteConfigurationDialog(true, false)
				{ DefaultBrightness = 100, DefaultColorTemperature = 2700, Brightness = 254, IsSetColorTemperatureEnabled = false, IsSetBrightnessEnabled = false })
			{
				const System.Reflection.BindingFlags Own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
				object selector = dialog.GetType().GetField("colorTemperatureSelector", Own).GetValue(dialog);
				((CheckBox)selector.GetType().GetField("chkBrightness", Own).GetValue(selector)).Checked = true;

				Assert.Equal(100, dialog.Brightness);
				Assert.True(((Button)dialog.GetType().GetField("btnOk", Own).GetValue(dialog)).Enabled);
			}
		}

		// A project linked to a cloud installation whose id is beyond the 32-bit range is saved and opened again:
		// it opens with the same id.
		[Fact]
		public void ALargeCloudIdentifierSurvivesSaveAndOpen()
		{
			var workspace = (ProsoftWorkspaceContext)WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			var table = new DoipTable(5);
			workspace.DoipTableManager.DoipTable = table;
			table.InitTabel();
			table.NbtMetaData.CloudIdentifier = 5000000000L;
			string file = Path.Combine(Path.GetTempPath(), "prosoft-test-" + Guid.NewGuid().ToString("N") + ".nbt");
			try
			{
				Assert.True(workspace.DoipWriter.WriteToDisk(file, workspace.DoipTableManager, workspace.IconConfigurationRepository));
				workspace.DoipTableManager.DoipTable = new DoipTable(3);
				string shown = null;
				var driver = new UiDriver();
				driver.Tick += (s, e) =>
				{
					var top = Application.OpenForms.Cast<Form>().LastOrDefault();
					if (top != null && top.GetType().Name == "MessageBoxForm") { shown = top.Text; top.Close(); }
				};
				driver.Start();
				try
				{
					new NbtLoaderService().LoadFile(file, workspace.WorkFolderService, workspace, "3.0.0.0", "");
				}
				finally
				{
					driver.Stop();
				}

				Assert.Null(shown);
				Assert.Equal(5000000000L, workspace.DoipTableManager.DoipTable.NbtMetaData.CloudIdentifier);
			}
			finally
			{
				File.Delete(file);
				workspace.Dispose();
			}
		}

		// A humidity condition level typed as 60 % in the function selector is converted to the value sent to the
		// central unit: 60, not 0.
		[Fact]
		public void ATypedHumidityLevelIsConvertedToItsPercentage()
		{
			var sensor = new TTSensor("Bathroom", 1, 4);
			sensor.SetType((int)be.cyladex.nbtbase.constants.Sensors.HUMIDITY_SENSOR);
			Assert.Equal(60, sensor.GetTDSValueFromLevel(60f, 28));
		}

		// Opening a file (nbtLezer) packs the interfaces whose sensor zones start inside an airco IP interface's range
		// right after that range: eight sensors at 50 to 57 move up by six to 56 to 63, each keeping its offset.
		[Fact]
		public void SensorsShiftedUpByLessThanTheirCountKeepTheirZonesAndOffsets()
		{
			var table = AircoOverlapTable(8, out var inputs);

			be.cyladex.nbtfile.interfaces.Fix.FixTools.FixSensorZoneRangeOverlapsBecauseOfAircoIp(table);

			Assert.Equal(Enumerable.Range(56, 8), table.Sensors.Values.Select(x => (int)x.Load));
			Assert.Equal(Enumerable.Range(0, 8).Select(i => "Zone " + i), table.Sensors.Values.Select(x => x.Name));
			Assert.Equal(table.Sensors.Keys, inputs.Sensors.Keys);
			Assert.Equal(Enumerable.Range(0, 8), inputs.Sensors.Values);
		}

		// A table with an airco IP interface at 40 to 55 and an interface starting inside it at 50, holding count
		// sensors "Zone 0", "Zone 1", ... at 50, 51, ... with offsets 0, 1, ...
		private static DoipTable AircoOverlapTable(int count, out InputInterface inputs)
		{
			var table = new DoipTable(5);
			table.InitTabel();
			var airco = InputInterface.CreateInputInterface("Airco", (int)be.cyladex.nbtbase.constants.Interfaces.TDS_AIRCO_IP, new BusAdres(1, 1, 10), 0, 0, 0, 0, 0);
			airco.SensStart = 40;
			airco.mSensCount = 16;
			inputs = InputInterface.CreateInputInterface("Inputs", 9, new BusAdres(1, 1, 11), 0, 0, 0, 0, 0);
			inputs.SensStart = 50;
			inputs.mSensCount = count;
			for (int i = 0; i < count; i++)
			{
				var sensor = new TTSensor("Zone " + i, 1, (short)(50 + i));
				table.Sensors.Add(sensor.GetHashCode(), sensor);
				inputs.Sensors.Add(sensor.GetHashCode(), i);
			}
			table.InputInterfaces.Add(airco.Address.GetHashCode(), airco);
			table.InputInterfaces.Add(inputs.Address.GetHashCode(), inputs);
			return table;
		}

		// A room whose audio zone value equals the key of a sensor that the airco overlap fix moves: the sensor is
		// moved and the room, which holds it in no sensor zone, is left as it is.
		[Fact]
		public void RoomWithAMovedSensorKeyAsAudioZoneDoesNotStopTheOverlapFix()
		{
			var table = AircoOverlapTable(1, out _);
			var sensor = table.Sensors.Values[0];
			var room = new Room("Hall", sensor.GetHashCode(), new int[5]);
			table.rooms.Add(7, room);

			be.cyladex.nbtfile.interfaces.Fix.FixTools.FixSensorZoneRangeOverlapsBecauseOfAircoIp(table);

			Assert.Equal(56, sensor.Load);
			Assert.Equal(new int[5], room.GetSensorZones());
		}

		// A sensor whose first slot points at a sensor that the airco overlap fix moves follows it to its new key.
		[Fact]
		public void SensorReferringToAMovedSensorFollowsIt()
		{
			var table = AircoOverlapTable(1, out _);
			var sensor = table.Sensors.Values[0];
			var referring = new TTSensor("Other", 1, 3);
			referring.SetFnc(0, 20);
			referring.SetLd1(0, sensor.GetHashCode());
			table.Sensors.Add(referring.GetHashCode(), referring);

			be.cyladex.nbtfile.interfaces.Fix.FixTools.FixSensorZoneRangeOverlapsBecauseOfAircoIp(table);

			Assert.Equal(56, sensor.Load);
			Assert.Equal(sensor.GetHashCode(), referring.GetLd1(0));
		}

		// The cloud user sync (FixUserTable) keeps a table user without e-mail whose tag a cloud user without
		// e-mail still carries: the same user stays, with its access rules.
		[Fact]
		public void UserWithoutEmailMatchedByTagStaysAfterTheCloudUserSync()
		{
			var table = new DoipTable(5);
			table.InitTabel();
			var user = new be.cyladex.nbtfile.users.User(2, "Ben") { ProximityTag = 4711 };
			table.users.Users.Add(user);
			var remote = new be.cyladex.nbtfile.CloudUserInfo { IdInProsoft = 2, Name = "Ben", Email = "", TagNumber = 4711, Roles = new List<string>() };

			be.cyladex.nbtfile.interfaces.Fix.FixTools.FixUserTable(table, new List<be.cyladex.nbtfile.CloudUserInfo> { remote });

			Assert.Same(user, table.users.Users.Single(u => u.ProximityTag == 4711));
		}
	}
}
