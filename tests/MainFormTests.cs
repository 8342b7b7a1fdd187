/*
 * Drives MainForm through its real controls. Open gives each test a new random temp directory as
 * the process's current directory, so iniMCalc.dat is read and written there. It then shows the
 * form and pumps pending messages. Evaluate sets the text and caret, then raises Ctrl+E on the
 * text box through the protected OnKeyDown. It returns the resulting text. Tests run one at a
 * time, and each closes the form it opened.
 */
using System.IO;
using System.Linq;
using System.Reflection;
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
            // The current directory belongs to the whole process, so separate directories stop one
            // test from reading another's settings file.
            Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName);
            if (ini != null)
                File.WriteAllText("iniMCalc.dat", ini);
            var form = new MainForm();
            form.Show();
            // Lets queued show and layout messages run before the caller asserts on sizes or
            // visibility.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Single throws unless the form holds exactly one text box.
        /// </summary>
        static TextBox Box(Form form) => form.Controls.OfType<TextBox>().Single();

        // Ctrl+E on the caret's line, raised on the text box as the keyboard raises it.
        static string Evaluate(MainForm form, string text, int caret)
        {
            var box = Box(form);
            box.Text = text;
            box.SelectionStart = caret;
            // OnKeyDown is protected on Control, so reflection is needed. Calling it runs the
            // KeyDown handlers just as a real key press would.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(box, new object[] { new KeyEventArgs(Keys.Control | Keys.E) });
            return box.Text;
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
            // The menu button must lie wholly inside the client area.
            Assert.True(button.Right <= form.ClientSize.Width);
            form.Close();
        }

        [Fact]
        public void CtrlEPutsTheValueBelowTheCaretsLineKeepsTheRestAndSkipsCommentsAndEmptyLines()
        {
            var form = Open();
            Assert.Equal("(+ 1/2 1/3)\r\n;Value : 5/6\r\n", Evaluate(form, "(+ 1/2 1/3)", 0));
            // Caret 0 sits on the comment line. Caret 10 is past ";(+ 1 2)" plus CRLF, on the
            // empty line. Neither case adds a value.
            Assert.Equal(";(+ 1 2)\r\n\r\n(* 3 4)", Evaluate(form, ";(+ 1 2)\r\n\r\n(* 3 4)", 0));
            Assert.Equal(";(+ 1 2)\r\n\r\n(* 3 4)", Evaluate(form, ";(+ 1 2)\r\n\r\n(* 3 4)", 10));
            // Every line below an evaluated one stays, and no blank line is gained.
            Assert.Equal("(+ 1 2)\r\n;Value : 3\r\n(* 3 4)", Evaluate(form, "(+ 1 2)\r\n(* 3 4)", 0));
            // A trailing CRLF after the last line is kept as it was.
            Assert.Equal("(+ 1 2)\r\n;Value : 3\r\n(* 3 4)\r\n", Evaluate(form, "(+ 1 2)\r\n(* 3 4)\r\n", 0));
            form.Close();
        }

        [Fact]
        public void AMistakeShowsTheAnalyseErrorBoxAndLeavesTheText()
        {
            var form = Open();
            var shown = new System.Collections.Generic.List<string>();
            // A Windows Forms timer ticks on the UI thread, which keeps running inside the modal
            // message box's loop.
            var timer = new Timer { Interval = 200 };
            // MessageBox is modal: the timer reads and closes every other open form.
            timer.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                {
                    // Collects the box's private string fields, so the message can be checked
                    // after the box is closed.
                    shown.AddRange(box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                        .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)));
                    box.Close();
                }
            };
            timer.Start();
            // Caret 9 is "(+ 1 2)" plus CRLF, the start of the division by zero. The text must
            // come back unchanged.
            Assert.Equal("(+ 1 2)\r\n(/ 1 0)", Evaluate(form, "(+ 1 2)\r\n(/ 1 0)", 9));
            // A failing inner list fails the line, and so does an exact value beyond 64 bits.
            Assert.Equal("(+ 1 (/ 1 0))", Evaluate(form, "(+ 1 (/ 1 0))", 0));
            // The product is about 1e20, which is above the largest 64-bit value of about 9.2e18.
            Assert.Equal("(* 9999999999 9999999999)", Evaluate(form, "(* 9999999999 9999999999)", 0));
            timer.Stop();
            Assert.Contains(shown, m => m != null && m.StartsWith("0002 : Analyse Error"));
            form.Close();
        }

        [Fact]
        public void SettingsComeBackAtStartAndAreWrittenBackOnClose()
        {
            // -256 and -16711681 are the ARGB values of yellow and cyan, and FontStyle 3 is Bold
            // with Italic, as the assertions below check.
            string[] look = { "BackColor = -256", "ForeColor = -16711681", "FontName = DejaVu Sans", "FontSize = 14", "FontStyle = 3" };
            string[] state = { "SaveState = True", "WindowX = 400", "WindowY = 300", "SelectionStart = 3", "SelectionLength = 2",
                "MCalcStateShownBelow", "(+ 1 2)", ";Value : 3" };
            // After MCalcStateShownBelow, every line is text for the box, joined back with CRLF.
            var form = Open(string.Join("\n", look.Concat(state)));
            var box = Box(form);
            Assert.Equal(System.Drawing.Color.Yellow.ToArgb(), box.BackColor.ToArgb());
            Assert.Equal(System.Drawing.Color.Cyan.ToArgb(), box.ForeColor.ToArgb());
            Assert.Equal(14, box.Font.Size);
            Assert.True(box.Font.Bold && box.Font.Italic);
            Assert.Equal("(+ 1 2)\r\n;Value : 3", box.Text);
            Assert.Equal(3, box.SelectionStart);
            Assert.Equal(2, box.SelectionLength);
            Assert.Equal(400, form.Width);
            form.Close();
            // Closing rewrites the file with the same lines in the same order.
            Assert.Equal(look.Concat(state), File.ReadAllLines("iniMCalc.dat"));

            state[0] = "SaveState = False";
            // Open moves to a new directory, so the file read next is the one this form wrote.
            // With SaveState off, the window, selection and text lines are dropped.
            Open(string.Join("\n", look.Concat(state))).Close();
            Assert.Equal(look.Concat(new[] { "SaveState = False" }), File.ReadAllLines("iniMCalc.dat"));
        }

        [Fact]
        public void ResizeKeepsTheButtonAtTheRightEdgeAndTheTextBoxFillingTheRest()
        {
            var form = Open();
            // At 500 by 400, the button is expected at (468, 8) and the text box at 484 by 342.
            form.Size = new System.Drawing.Size(500, 400);
            Assert.Equal(new System.Drawing.Point(468, 8), form.Controls.OfType<Button>().Single().Location);
            Assert.Equal(new System.Drawing.Size(484, 342), Box(form).Size);
            form.Close();
        }
    }
}
