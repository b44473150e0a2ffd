/*
 * Contains one xUnit test that builds a small project in memory: one room and one relay output
 * whose first relay is placed in that room. From this project it generates a voice table and an
 * Opus table. Each table is written both as a plain file and as a zip into a fresh temporary
 * folder. Each is then deserialized from both forms and must give the same room names in the same
 * order as the generated table.
 */
using System;
using System.IO;
using System.Linq;
using be.cyladex.nbtfile.doip;
using NBTTABLE;
using Xunit;

namespace Tests
{
	public class TableGeneratorTests
	{
		// The voice and Opus tables of a small project, generated as on save and transmit (their ArtifactGeneratorFactory classes, which
		// the workspace's providers hand out), written as file and as zip, and read back with the same rooms.
		[Fact]
		public void VoiceAndOpusTablesOfAProjectAreWrittenAsFileAndZipAndReadBack()
		{
			var project = new DoipTable(5);
			// InitTabel runs before RoomFree, which supplies the key the kitchen is stored under.
			project.InitTabel();
			int kitchen = project.RoomFree();
			project.rooms.Add(kitchen, new Room("Kitchen"));
			var relays = new OutputInterface("Relays", (int)be.cyladex.nbtbase.constants.Interfaces.TDS13500, new BusAdres(1, 1, 5), 1, 0, 0, 0);
			// Naming the relay, placing it in the kitchen and giving it an icon gives the kitchen
			// the one function the voice part of the test expects.
			relays.mRelays[0].Name = "Lamp";
			relays.mRelays[0].Room = kitchen;
			relays.mRelays[0].Icon = (int)be.cyladex.nbtbase.constants.Icons.Lights;
			project.ointerfaces.Add(relays.Address.GetHashCode(), relays);
			// A new GUID per run keeps runs apart; the finally block removes the folder even when
			// an assertion fails.
			string dir = Path.Combine(Path.GetTempPath(), "prosoft-tables-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			try
			{
				var voice = VoiceTable.Generator.ArtifactGeneratorFactory.CreateTableGenerater().GetArtifact(project, null);
				Assert.Contains(voice.Rooms, r => r.Name == "Kitchen");
				// The export keeps the functions given a name in the voice-assistance panel.
				voice.Rooms.Single(r => r.Name == "Kitchen").Funtions.Single().Name = "Lamp";
				var voiceFile = VoiceTable.Generator.ArtifactGeneratorFactory.CreateTableFileGenerator(dir, "VOICE").GetArtifact(voice, null);
				var voiceZip = VoiceTable.Generator.ArtifactGeneratorFactory.CreateTableArtifactGenerator(dir, "voice").GetArtifact(voice, null);
				foreach (var back in new[] {
					VoiceTable.Generator.ArtifactGeneratorFactory.CreateTableFileDeserializer().GetTable(voiceFile),
					VoiceTable.Generator.ArtifactGeneratorFactory.CreateTableArtifactDeserializer().GetTable(voiceZip) })
					Assert.Equal(voice.Rooms.Select(r => r.Name), back.Rooms.Select(r => r.Name));

				var opus = OpusTable.Generator.ArtifactGeneratorFactory.CreateTableGenerater(x => { }).GetArtifact(project, null);
				Assert.Contains(opus.Rooms, r => r.Name == "Kitchen");
				var opusFile = OpusTable.Generator.ArtifactGeneratorFactory.CreateTableFileGenerator(dir, "OPUS").GetArtifact(opus, null);
				// Unlike the voice zip, the Opus zip generator is given the project itself rather
				// than the generated opus table, and the callback passed is empty.
				var opusZip = OpusTable.Generator.ArtifactGeneratorFactory.CreateTableArtifactGenerator(dir, "opus", project, x => { }).GetArtifact(project, null);
				foreach (var back in new[] {
					OpusTable.Generator.ArtifactGeneratorFactory.CreateTableFileDeserializer().GetTable(opusFile),
					OpusTable.Generator.ArtifactGeneratorFactory.CreateTableArtifactDeserializer().GetTable(opusZip) })
					Assert.Equal(opus.Rooms.Select(r => r.Name), back.Rooms.Select(r => r.Name));
			}
			finally
			{
				// Deletes recursively, so the written file and zip go too.
				Directory.Delete(dir, true);
			}
		}
	}
}
