using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Asks for a network URL and opens it in mediaPlayer.
/// </summary>
public class OpenUrlForm : Form
{
    public MediaPlayer mediaPlayer;
    private TextBox txt_Url = new TextBox();
    private Button btn_Open = new Button();

    public OpenUrlForm()
    {
        this.Text = "打开网络URL";
        this.ClientSize = new Size(420, 40);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.StartPosition = FormStartPosition.CenterParent;
        this.txt_Url.Location = new Point(10, 10);
        this.txt_Url.Size = new Size(315, 21);
        this.btn_Open.Location = new Point(335, 8);
        this.btn_Open.Size = new Size(75, 23);
        this.btn_Open.Text = "打开";
        this.btn_Open.Click += new EventHandler(this.btn_Open_Click);
        this.AcceptButton = this.btn_Open;
        this.Controls.Add(this.txt_Url);
        this.Controls.Add(this.btn_Open);
    }

    private void btn_Open_Click(object sender, EventArgs e)
    {
        this.mediaPlayer.OpenMedia(this.txt_Url.Text);
        this.Close();
    }
}
