using System.Linq;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft;
using Xunit;

namespace Tests
{
	public class InterfaceDefinitionTests
	{
		// The workspace the factory builds reads the definition files beside the program: the interface list
		// (FormList) offers TDS12134 only while its definition is active, each definition carries its category,
		// and the TDS15200 variants (FormInputDef) come with their HVAC configuration joined by id, so a new
		// project's TDS15200 takes the variant's zone count and option; the default lamp type carries its curve.
		[Fact]
		public void WorkspaceOffersTheInterfacesANewProjectCanAdd()
		{
			var workspace = WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			try
			{
				var manager = workspace.DoipTableManager;
				var cookie = manager.TdsInterfaceService.GetTdsInterfaceDefinition(220);
				Assert.True(cookie.IsActive);
				Assert.Equal("InterfaceCategory_DigitalInput", cookie.TdsInterfaceCategorieDefinition.TranslationId);
				Assert.Equal("MICROS", manager.TdsInterfaceService.GetTdsInterfaceDefinition("TDS10012").Alias);

				var mitsubishi = manager.TdsInterfaceService.GetTdsInterfaceDefinition(256).PossibleTdsInterfaceTypes.Single(x => x.Id == 5);
				Assert.Equal("TDS15200Mitsubishi", mitsubishi.TranslationId);
				Assert.NotNull(manager.ExternalHvacSensorIdConverterService.GetExternalHvacSensorIdConverter(mitsubishi.HVACConfiguration.DriverName));

				var table = new DoipTable(5);
				manager.DoipTable = table;
				table.InitTabel();
				InputInterface hvac = manager.CreateInputInterface(256, table.Centrales[1], mitsubishi);
				Assert.Equal(50, hvac.mSensCount);
				Assert.Equal(5, hvac.Option);
				Assert.Equal(220, table.CreateInterface(220, table.Centrales[1]).GetKind());

				Assert.Equal(0, manager.LampTypeService.GetLampTypes().Single(x => x.IsDefault).LampTypeSettings.CurveType.Value);
			}
			finally
			{
				workspace.Dispose();
			}
		}
	}
}
