using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using be.cyladex.nbtbase.csv;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.csv;
using be.cyladex.nbtfile.csv.extensions;
using be.cyladex.nbtfile.users;
using Xunit;

public class Part018Tests
{
    static string TempDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "p018-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Job: export and import users as CSV, as FormUsers does.
    [Fact]
    public void UsersCsv_ExportedAndImported_GivesTheUsersBack()
    {
        string file = Path.Combine(TempDir(), "users.csv");
        var source = new UserTable();
        source.Users.Add(new User(1, "Anna") { EmailAddress = "anna@example.org" });
        source.Users.Add(new User(2, "Ben"));
        new ExportCsv().ExportToCsv(UserTableExportChecker.ValidateUserData(source.Users.Select(u => u.ToUserCsv()).ToList()), file);

        List<UserCsv> rows = new ImportCsv().ImportFromCsv(file).Skip(1).Select(l => l.FromCsvToUserCsv()).ToList();
        var checker = new UserTableImportChecker(new UserTable(), rows);
        List<User> users = checker.RetrieveValidUsers();

        Assert.Equal(new[] { "Anna", "Ben" }, users.Select(u => u.Name).ToArray());
        Assert.Equal("anna@example.org", users[0].EmailAddress);
    }
}
