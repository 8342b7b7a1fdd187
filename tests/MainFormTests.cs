using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// Windows Forms under Mono keeps one X connection: the forms are made one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mumed.Tests
{
    public class MainFormTests
    {
        // A new MainForm, shown, in a fresh current directory that holds the given iniMCalc.dat.
        static MainForm Open(string ini = null)
        {
            Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName);
            if (ini != null)
                File.WriteAllText("iniMCalc.dat", ini);
            var form = new MainForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void StartShowsTheWindowWithItsIconTextBoxAndMenuButton()
        {
            var form = Open();
            var button = form.Controls.OfType<Button>().Single();
            Assert.True(form.Visible);
            Assert.Equal("お節介屋", form.Text);
            Assert.Equal(16, form.Icon.Width);
            Assert.Single(form.Controls.OfType<TextBox>());
            Assert.Equal("▼", button.Text);
            Assert.True(button.Right <= form.ClientSize.Width);
            form.Close();
        }
    }
}
