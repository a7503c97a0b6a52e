/*
 * Checks path watching against two folders from the server data: one with files to pick up and one
 * that does not exist. Files whose extension is in the folder's list must be reported, uploaded
 * and deleted, other files must stay, and the missing folder must be reported as a task error.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace solsaRo.Tests
{
    public class PfadUeberwachungTests
    {
        [Fact]
        public void Ruhige_Dateien_mit_gelisteter_Endung_werden_hochgeladen_und_geloescht()
        {
            // The extension list mixes case, a space, an empty entry and a duplicate, so matching
            // has to trim, ignore case and skip empty entries; folder 6 points at a path that is
            // never created.
            var daten = @"{ ""Codes"": [""abc""], ""Folders"": [
                { ""Id"": 5, ""DateiExtension"": ""PDF, txt,,pdf"", ""PfadUeberwachung"": ""{Ordner}/eingang"" },
                { ""Id"": 6, ""DateiExtension"": ""pdf"", ""PfadUeberwachung"": ""{Ordner}/fehlt"" } ] }";
            using (var umgebung = new Umgebung(daten))
            {
                var eingang = Directory.CreateDirectory(Path.Combine(umgebung.Ordner, "eingang")).FullName;
                File.WriteAllText(Path.Combine(eingang, "a.txt"), "a");
                File.WriteAllText(Path.Combine(eingang, "b.PDF"), "bb");
                File.WriteAllText(Path.Combine(eingang, "c.doc"), "c");
                // Files are written before the form starts, so watching must pick up files already
                // present, not only new ones.
                umgebung.ZeigeMainForm();

                // The longer 60-second limit leaves room for files to be counted as quiet before
                // they are handled; both records must belong to folder 5.
                Umgebung.WarteBis(() => umgebung.Aufrufe("ClientPfadUeberwachungDat").Count == 2, 60);
                Assert.All(umgebung.Aufrufe("ClientPfadUeberwachungDat"), c => Assert.Contains("\"IdClientPfadUeberwachung\":5", c));
                // a.txt and b.PDF are uploaded, c.doc is not, because doc is not in the list.
                Assert.Equal(new[] { "a.txt", "b.PDF" }, umgebung.Aufrufe("FileUpload").Select(c => c.Split(' ')[2]).OrderBy(c => c));
                // Uploaded files are deleted, so only c.doc stays in the folder.
                Umgebung.WarteBis(() => Directory.GetFiles(eingang).Length == 1);
                Assert.True(File.Exists(Path.Combine(eingang, "c.doc")));
                Assert.Contains(umgebung.Aufrufe("ClientTaskError"), c => c.Contains("fehlt existiert nicht"));
            }
        }
    }
}
