using System.Windows.Forms;
using Xunit;

namespace solsaRo.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainForm_zeigt_Version_Installation_und_Testmodus()
        {
            using (var umgebung = new Umgebung(test: true))
            {
                var mainForm = umgebung.ZeigeMainForm();

                Assert.StartsWith("Version: ", ((Label)Umgebung.Feld(mainForm, "lbVersion")).Text);
                Assert.Equal("Manuelle Installation", ((Label)Umgebung.Feld(mainForm, "lMode")).Text);
                Assert.Equal("Status: Testmodus", ((Label)Umgebung.Feld(mainForm, "lbStatus")).Text);
            }
        }
    }
}
