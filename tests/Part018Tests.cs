using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.nbtfile.interfaces;
using NBTTABLE;
using Xunit;

public class Part018Tests
{
    class Repositories : ICoolingSystemTypeRepository, IHeatingSystemTypeRepository, IIconConfigurationsRepository
    {
        public List<CoolingSystemType> GetCoolingSystemTypes() { return new List<CoolingSystemType> { new CoolingSystemType { Id = 1, IsDefault = true } }; }
        public List<HeatingSystemType> GetHeatingSystemTypes() { return new List<HeatingSystemType> { new HeatingSystemType { Id = 1, IsDefault = true } }; }
        public List<IconConfiguration> GetIconConfigurations() { return new List<IconConfiguration>(); }
    }

    static string TempDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "p018-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Job: new project, save, open. The F and + lines are read back by the codes the writer puts there.
    [Fact]
    public void NewProject_SavedAndOpened_KeepsRoomsFunctionsAndOutputs()
    {
        string dir = TempDir();
        var repos = new Repositories();
        var manager = new DoipTableManager(null, null, repos, repos, null, null);
        var table = new DoipTable(5);
        table.InitTabel();
        table.rooms.Add(7, new Room("Kitchen"));
        table.flags.Add(3, new TTFlag("Night", 3));
        table.localmoods.Add(4, new TTLocalMood("Evening", 4, 8));
        var relays = new OutputInterface("Relays", (int)be.cyladex.nbtbase.constants.Interfaces.TDS13500, new BusAdres(1, 1, 5), 1, 0, 0, 0);
        relays.mRelays[0].Name = "Lamp";
        table.ointerfaces.Add(relays.Address.GetHashCode(), relays);
        var inputs = table.CreateInterface((int)be.cyladex.nbtbase.constants.Interfaces.DIGINP, table.Centrales[1]);
        table.InputInterfaces.Add(inputs.Address.GetHashCode(), inputs);
        var button = inputs.GetButtonAtIndex(0);
        if (button != null) button.SetSFncSet(new be.cyladex.nbtbase.classes.TTFncSet(15, 3, 1));
        manager.DoipTable = table;
        table.GlbVar.koeling = manager.CoolingSystemTypeService.GetCoolingSystemTypes()[0];
        table.GlbVar.verwarming = manager.HeatingSystemTypeService.GetHeatingSystemTypes()[0];
        string file = Path.Combine(dir, "project.nbt");

        Assert.True(new IniWriter(Path.Combine(dir, "save")).WriteToDisk(file, manager, repos));
        // The reader starts after the "K&N", version and system bytes, as nbtLezer hands it on.
        DoipTable read = new IniReader(Path.Combine(dir, "open")).ReadFromDisk(file, 8, false,
            manager.CoolingSystemTypeService, manager.HeatingSystemTypeService);

        Assert.Equal("Kitchen", read.rooms[7].Name);
        Assert.Equal("Night", read.flags[3].Name);
        Assert.Equal("Evening", read.localmoods[4].Name);
        Assert.Equal("Lamp", read.ointerfaces[relays.Address.GetHashCode()].mRelays[0].Name);
        Assert.True(button != null, "no button");
        var readButton = read.InputInterfaces[inputs.Address.GetHashCode()].GetButtonAtIndex(0);
        Assert.Equal(15, readButton.kort.mFnc);
        Assert.Equal(3, readButton.kort.Load);
    }
}
