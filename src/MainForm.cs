/*
 * Runs a one-window calculator: in a multiline text box Ctrl+E evaluates the line at the caret
 * with MCalc.AnalysisLisp and inserts the result on a new line below it. Colours, font, the save
 * choice, window size, selection and text are read from iniMCalc.dat in the working directory when
 * the form is built and written back when it closes, as "key = value" lines with the text stored
 * after a marker line. A button opens a context menu whose items toggle saving or open font and
 * colour dialogs.
 */
using System;
using System.IO;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Mumed
{
	public class MainForm : Form
	{
		private ContextMenu CmsCalc;
		private MenuItem CmsCalcFgcolor;
		private MenuItem CmsCalcFont;
		private MenuItem CmsCalcSave;
		private MenuItem CmsCalcBgcolor;
		private TextBox TxtCalc;
		private Button BtnCustomise;
		private string curdir;
		private string iniMCalc;
		private Point cmsPoint;
		
		public MainForm()
		{
			InitializeComponent();
			
			curdir = Directory.GetCurrentDirectory();
			// The path follows the working directory at start-up, not the program's own folder.
			iniMCalc = curdir + "\\iniMCalc.dat";
			if(File.Exists(iniMCalc))
			{
				// InitializeComponent has run, so controls exist and settings read here override
				// the designer defaults.
				StreamReader rd = new StreamReader(iniMCalc,Encoding.GetEncoding("UTF-8"));
				StringBuilder sb = new StringBuilder();
				string line,str;
				string fontname = "MS UI Gothic";
				byte fontstyle=0;
				float fontsize=12;
				int ss=0,sl=0;
				bool state = true;
				
				line = rd.ReadLine();
				while(line!=null)
				{
					// The value is everything after the first '='; a line without '=' yields the
					// whole line.
					str = line.Substring(line.IndexOf('=')+1).Trim();
					if(state)
					{
						if(line.StartsWith("BackColor"))
							TxtCalc.BackColor = Color.FromArgb(Int32.Parse(str));
						else if(line.StartsWith("ForeColor"))
							TxtCalc.ForeColor = Color.FromArgb(Int32.Parse(str));
						else if(line.StartsWith("FontName"))
							fontname = str;
						else if(line.StartsWith("FontSize"))
							fontsize = float.Parse(str);
						else if(line.StartsWith("FontStyle"))
							fontstyle = byte.Parse(str);
						else if(line.StartsWith("SaveState"))
							CmsCalcSave.Checked = bool.Parse(str);
						else if(line.StartsWith("WindowX"))
							this.Width = Int32.Parse(str);
						else if(line.StartsWith("WindowY"))
							this.Height = Int32.Parse(str);
						else if(line.StartsWith("SelectionStart"))
							ss = Int32.Parse(str);
						else if(line.StartsWith("SelectionLength"))
							sl = Int32.Parse(str);
						else if(line.StartsWith("MCalcStateShownBelow"))
							state = false;
						
						line=rd.ReadLine();
					}
					else
					{
						// After the marker each line is kept verbatim and joined with "\r\n", with
						// no break after the last one.
						sb.Append(line);
						line=rd.ReadLine();
						if(state==false)
						{
							if(line!=null)
								sb.Append("\r\n");
						}
					}
				}
				
				rd.Close();
				
				// The style byte is the Bold and Italic sum written by Mumed_Closed.
				TxtCalc.Font = new Font(fontname,fontsize,(FontStyle)fontstyle,GraphicsUnit.Point,128);
				if(state==false)
				{
					TxtCalc.Text = sb.ToString();
					// The selection is restored only when text was saved, since it indexes into
					// that text.
					TxtCalc.SelectionStart = ss;
					TxtCalc.SelectionLength = sl;
					
					// Repeats the Mumed_Resize layout for the loaded window size.
					BtnCustomise.Location = new Point(this.Size.Width-32,8);
					TxtCalc.Width = this.Size.Width - 16;
					TxtCalc.Height = this.Size.Height - 38 - 20;
				}
			}
		}
		
		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(new MainForm());
		}
		
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.BtnCustomise = new System.Windows.Forms.Button();
			this.TxtCalc = new System.Windows.Forms.TextBox();
			this.CmsCalcBgcolor = new System.Windows.Forms.MenuItem();
			this.CmsCalcSave = new System.Windows.Forms.MenuItem();
			this.CmsCalcFont = new System.Windows.Forms.MenuItem();
			this.CmsCalcFgcolor = new System.Windows.Forms.MenuItem();
			this.CmsCalc = new System.Windows.Forms.ContextMenu();
			this.SuspendLayout();
			// 
			// BtnCustomise
			// 
			this.BtnCustomise.Location = new System.Drawing.Point(264, 8);
			this.BtnCustomise.Name = "BtnCustomise";
			this.BtnCustomise.Size = new System.Drawing.Size(24, 24);
			this.BtnCustomise.TabIndex = 1;
			this.BtnCustomise.Text = "▼";
			this.BtnCustomise.Click += new System.EventHandler(this.BtnCustomise_Click);
			// 
			// TxtCalc
			// 
			this.TxtCalc.ImeMode = System.Windows.Forms.ImeMode.Off;
			this.TxtCalc.Location = new System.Drawing.Point(8, 32);
			this.TxtCalc.Multiline = true;
			this.TxtCalc.Name = "TxtCalc";
			this.TxtCalc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.TxtCalc.Size = new System.Drawing.Size(280, 216);
			this.TxtCalc.TabIndex = 0;
			this.TxtCalc.Text = "";
			this.TxtCalc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtCalc_KeyDown);
			// 
			// CmsCalcBgcolor
			// 
			this.CmsCalcBgcolor.Index = 2;
			this.CmsCalcBgcolor.Text = "背景色の設定";
			this.CmsCalcBgcolor.Click += new System.EventHandler(this.CmsCalcBgcolor_Click);
			// 
			// CmsCalcSave
			// 
			this.CmsCalcSave.Index = 0;
			this.CmsCalcSave.Text = "終了時に状態を保存";
			this.CmsCalcSave.Click += new System.EventHandler(this.CmsCalcSave_Click);
			// 
			// CmsCalcFont
			// 
			this.CmsCalcFont.Index = 1;
			this.CmsCalcFont.Text = "フォントの設定";
			this.CmsCalcFont.Click += new System.EventHandler(this.CmsCalcFont_Click);
			// 
			// CmsCalcFgcolor
			// 
			this.CmsCalcFgcolor.Index = 3;
			this.CmsCalcFgcolor.Text = "前景色の設定";
			this.CmsCalcFgcolor.Click += new System.EventHandler(this.CmsCalcFgcolor_Click);
			// 
			// CmsCalc
			// 
			this.CmsCalc.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.CmsCalcSave,
			this.CmsCalcFont,
			this.CmsCalcBgcolor,
			this.CmsCalcFgcolor});
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			// The resize arithmetic and the saved window size are plain pixels, so the layout is
			// not scaled at load to a default font other than 5x12 (Mono's is).
			this.AutoScale = false;
			this.ClientSize = new System.Drawing.Size(296, 254);
			this.Controls.Add(this.BtnCustomise);
			this.Controls.Add(this.TxtCalc);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(128, 160);
			this.Name = "MainForm";
			this.Text = "お節介屋";
			this.Resize += new System.EventHandler(this.Mumed_Resize);
			this.Closed += new System.EventHandler(this.Mumed_Closed);
			this.ResumeLayout(false);
		}
		
		private int TxtCalc_GetCurrentRows()
		{
			string str="";
			
			try
			{
				str = TxtCalc.Text.Substring(0,TxtCalc.SelectionStart);
			}
			catch
			{
				str = TxtCalc.Text;
			}
			
			// The count of '\n' before the caret is its zero-based line index, e.g. a caret on the
			// third line gives 2; if Substring fails, the whole text is counted.
			return new System.Text.RegularExpressions.Regex("\n").Matches(str).Count;
		}
		
		private void TxtCalc_KeyDown(object sender, KeyEventArgs ke)
		{
			if(ke.Control && ke.KeyCode == Keys.E)
			{
				int row = TxtCalc_GetCurrentRows();
				int lensum=TxtCalc.Lines.Length;
				int cs = TxtCalc.SelectionStart;
				
				// The new caret skips any '\n' at the caret and then moves one more character.
				while(cs<TxtCalc.Text.Length && TxtCalc.Text[cs]=='\n')
					cs++;
				
				cs++;
				
				// Empty lines and lines starting with ';' are skipped, which includes every result
				// line written by MCalc.ToString.
				if(TxtCalc.Text.Length>0 && TxtCalc.Lines[row].Length>0 && TxtCalc.Lines[row][0]!=';')
				{
					MCalc mi = MCalc.AnalysisLisp(TxtCalc.Lines[row]);
					
					// A failed evaluation leaves the text unchanged; its message box has already
					// been shown.
					if(mi.IsTrue())
					{
						StringBuilder sb = new StringBuilder();
						
						// The text is rebuilt from Lines with the result placed right after the
						// evaluated row.
						for(int i=0;i<=row;i++)
						{
							sb.Append(TxtCalc.Lines[i]);
							sb.Append("\r\n");
						}
						
						sb.Append(mi.ToString());
						sb.Append("\r\n");
						
						// Every line below is copied back, the last one without a line break of its
						// own, so a text that ended in a line break (an empty last line) still does.
						for(int i=row+1;i<lensum;i++)
						{
							sb.Append(TxtCalc.Lines[i]);
							if(i<lensum-1)
								sb.Append("\r\n");
						}
						
						TxtCalc.Text = sb.ToString();
						TxtCalc.SelectionStart = cs;
						TxtCalc.SelectionLength = 0;
						TxtCalc.ScrollToCaret();
					}
				}
			}
		}

		private void BtnCustomise_Click(object sender, EventArgs e)
		{
			// Kept so CmsCalcSave_Click can reopen the menu at the same spot, showing the new
			// check state.
			cmsPoint = this.PointToClient(Cursor.Position);
			CmsCalc.Show(this, cmsPoint);
		}

		private void CmsCalcSave_Click(object sender, EventArgs e)
		{
			CmsCalcSave.Checked = !CmsCalcSave.Checked;
			CmsCalc.Show(this, cmsPoint);
		}

		private void CmsCalcFont_Click(object sender, EventArgs e)
		{
			FontDialog fd = new FontDialog();
			
			fd.Font = TxtCalc.Font;
			// Font sizes are limited to 6 through 24 points.
			fd.MaxSize = 24;
			fd.MinSize = 6;
			fd.ShowEffects = false;
			fd.AllowVerticalFonts = false;
			
			if(fd.ShowDialog() == DialogResult.OK)
				TxtCalc.Font = fd.Font;
			
			fd.Dispose();
		}

		private void CmsCalcBgcolor_Click(object sender, EventArgs e)
		{
			ColorDialog cd = new ColorDialog();
			
			cd.Color = TxtCalc.BackColor;
			cd.FullOpen = true;
			cd.AnyColor = true;
			cd.SolidColorOnly = true;
			cd.ShowHelp = false;
			
			if(cd.ShowDialog()==DialogResult.OK)
				TxtCalc.BackColor = cd.Color;
			
			cd.Dispose();
		}

		private void CmsCalcFgcolor_Click(object sender, EventArgs e)
		{
			ColorDialog cd = new ColorDialog();
			
			cd.Color = TxtCalc.ForeColor;
			cd.FullOpen = true;
			cd.AnyColor = true;
			cd.SolidColorOnly = true;
			cd.ShowHelp = false;
			
			if(cd.ShowDialog()==DialogResult.OK)
				TxtCalc.ForeColor = cd.Color;
			
			cd.Dispose();
		}

		private void Mumed_Resize(object sender, EventArgs e)
		{
			// Offsets use the outer window size: the button sits 32 px from the right edge, the
			// text box is 16 px narrower and 58 px shorter.
			BtnCustomise.Location = new Point(this.Size.Width-32,8);
			TxtCalc.Width = this.Size.Width - 16;
			TxtCalc.Height = this.Size.Height - 38 - 20;
		}

		private void Mumed_Closed(object sender, EventArgs e)
		{
			// The file is overwritten, not appended to.
			StreamWriter wr = new StreamWriter(iniMCalc,false,Encoding.GetEncoding("UTF-8"));
			
			wr.WriteLine("BackColor = " + TxtCalc.BackColor.ToArgb().ToString());
			wr.WriteLine("ForeColor = " + TxtCalc.ForeColor.ToArgb().ToString());
			wr.WriteLine("FontName = " + TxtCalc.Font.Name);
			wr.WriteLine("FontSize = " + TxtCalc.Font.Size.ToString());
			
			int typ = 0;
			// Only Bold and Italic are recorded, e.g. both give 3; other styles are dropped.
			typ += TxtCalc.Font.Bold ? (int)FontStyle.Bold : 0;
			typ += TxtCalc.Font.Italic ? (int)FontStyle.Italic : 0;
			
			wr.WriteLine("FontStyle = " + typ.ToString());
			
			if(CmsCalcSave.Checked)
			{
				wr.WriteLine("SaveState = " + true.ToString());
				// Size is written only in the normal state, so a maximized or minimized size is
				// never reloaded.
				if(this.WindowState == FormWindowState.Normal)
				{
					wr.WriteLine("WindowX = " + this.Width.ToString());
					wr.WriteLine("WindowY = " + this.Height.ToString());
				}
				wr.WriteLine("SelectionStart = " + TxtCalc.SelectionStart.ToString());
				wr.WriteLine("SelectionLength = " + TxtCalc.SelectionLength.ToString());
				// The marker switches the constructor's reader to copying text; every line of the
				// box follows it.
				wr.WriteLine("MCalcStateShownBelow");
				int max = TxtCalc.Lines.Length;
				for(int i=0;i<max;i++)
					wr.WriteLine(TxtCalc.Lines[i]);
			}
			else
			{
				wr.WriteLine("SaveState = " + false.ToString());
			}
			
			wr.Close();
		}
	}
}
