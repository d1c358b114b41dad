using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TSHelper.Properties;

/// <summary>
/// The main window: a header menu that switches between the player page and the copy page, and a
/// caption menu with the themes and the batch page saver.
/// </summary>
public class MainForm : FormBase
{
	private MenuButton menuButton = new MenuButton();

	private MediaPlayer mediaPlayer = new MediaPlayer();

	private CopyPage copyPage = new CopyPage();

	private string mediaPath;

	public MainForm(string[] args)
	{
		this.Text = "TS助手";
		this.ClientSize = new Size(900, 640);
		// The pages fill the space between the header and the footer.
		this.Padding = new Padding(2, this.HeaderHeight, 2, this.FooterHeight);
		this.menuButton.Location = new Point(10, 40);
		this.menuButton.Size = new Size(240, 50);
		this.menuButton.ForeColor = Color.White;
		this.menuButton.BackColor = Color.Transparent;
		this.menuButton.SetMenuItems(new MenuEntry[] { MainForm.CreateEntry("播放"), MainForm.CreateEntry("复制") });
		this.menuButton.SetSelectedIndex(0);
		this.menuButton.Click += new EventHandler(this.menuButton_Click);
		this.mediaPlayer.Dock = DockStyle.Fill;
		this.copyPage.Dock = DockStyle.Fill;
		this.copyPage.Visible = false;
		this.ContextMenuStrip = new ContextMenuStrip();
		foreach (ThemeStyle style in Enum.GetValues(typeof(ThemeStyle)))
		{
			ThemeStyle theme = style;
			this.ContextMenuStrip.Items.Add(theme.ToString(), null, (sender, e) => this.Theme = theme);
		}
		this.ContextMenuStrip.Items.Add("批量下载", null, (sender, e) => new frmDownLoads().Show());
		this.Controls.Add(this.copyPage);
		this.Controls.Add(this.mediaPlayer);
		this.Controls.Add(this.menuButton);
		this.Theme = Settings.Default.Theme;
		if (args.Length > 0)
		{
			this.mediaPath = Path.GetFullPath(args[0]);
		}
	}

	private static MenuEntry CreateEntry(string text)
	{
		MenuEntry entry = new MenuEntry();
		entry.method_1(text);
		return entry;
	}

	private void menuButton_Click(object sender, EventArgs e)
	{
		this.mediaPlayer.Visible = this.menuButton.GetSelectedIndex() == 0;
		this.copyPage.Visible = this.menuButton.GetSelectedIndex() == 1;
	}

	protected override void OnShown(EventArgs e)
	{
		base.OnShown(e);
		if (this.mediaPath != null)
		{
			// As the file association passes it, and as BrowseForMedia opens a file.
			this.mediaPlayer.OpenMedia("file:///" + this.mediaPath);
		}
	}

	protected override void OnFormClosed(FormClosedEventArgs e)
	{
		Settings.Default.Save();
		base.OnFormClosed(e);
	}
}
