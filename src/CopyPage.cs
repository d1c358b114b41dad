using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The copy page: queues copy jobs with ThreadManager and lists each job's latest report.
/// </summary>
public class CopyPage : UserControl
{
	private static readonly string[] statusTexts = new string[] { "开始", "复制中", "重试", "完成", "失败", "全部停止" };

	private ThreadManager threadManager = new ThreadManager();

	private DownloadSettings settings = new DownloadSettings();

	private int jobId;

	private TextBox txt_Source = new TextBox();

	private TextBox txt_Target = new TextBox();

	private TextBox txt_Filter = new TextBox();

	private NumericUpDown num_Concurrency = new NumericUpDown();

	private NumericUpDown num_Retries = new NumericUpDown();

	private Button btn_Start = new Button();

	private Button btn_Stop = new Button();

	private ListView list_Jobs = new ListView();

	public CopyPage()
	{
		// The form's 新宋体 may be missing; buttons draw their captions only in a font that holds them.
		this.Font = Control.DefaultFont;
		this.ForeColor = SystemColors.ControlText;
		this.txt_Target.Text = this.settings.GetDownloadPath();
		this.num_Concurrency.Value = this.settings.GetConcurrency();
		this.num_Retries.Value = this.settings.GetRetries();
		this.AddField("源文件夹", this.txt_Source, 10, 10, 500);
		this.AddField("目标文件夹", this.txt_Target, 10, 40, 500);
		this.AddField("过滤", this.txt_Filter, 10, 70, 100);
		this.AddField("同时复制", this.num_Concurrency, 200, 70, 60);
		this.AddField("重试次数", this.num_Retries, 350, 70, 60);
		this.btn_Start.Text = "开始";
		this.btn_Start.Location = new Point(90, 100);
		this.btn_Start.Click += new EventHandler(this.btn_Start_Click);
		this.btn_Stop.Text = "停止";
		this.btn_Stop.Location = new Point(180, 100);
		this.btn_Stop.Click += (sender, e) => this.threadManager.AbortThreads();
		this.list_Jobs.View = View.Details;
		this.list_Jobs.FullRowSelect = true;
		this.list_Jobs.Columns.Add("任务", 60);
		this.list_Jobs.Columns.Add("状态", 80);
		this.list_Jobs.Columns.Add("已复制/总字节", 160);
		this.list_Jobs.Columns.Add("信息", 500);
		this.list_Jobs.Location = new Point(10, 135);
		this.list_Jobs.Size = new Size(this.Width - 20, this.Height - 145);
		this.list_Jobs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.Controls.AddRange(new Control[] { this.btn_Start, this.btn_Stop, this.list_Jobs });
		this.threadManager.AddStatusHandler(new ThreadManager.StatusHandler(this.OnStatus));
	}

	private void AddField(string caption, Control field, int x, int y, int width)
	{
		Label label = new Label();
		label.Text = caption;
		label.AutoSize = true;
		label.Location = new Point(x, y + 3);
		field.Location = new Point(x + 80, y);
		field.Width = width;
		this.Controls.Add(label);
		this.Controls.Add(field);
	}

	private void btn_Start_Click(object sender, EventArgs e)
	{
		this.settings.SetConcurrency((int)this.num_Concurrency.Value);
		this.settings.SetRetries((int)this.num_Retries.Value);
		this.num_Concurrency.Value = this.settings.GetConcurrency();
		this.num_Retries.Value = this.settings.GetRetries();
		this.threadManager.RetryCount = this.settings.GetRetries();
		this.threadManager.StartJob(this.txt_Source.Text, this.txt_Target.Text, ++this.jobId, this.txt_Filter.Text);
		this.threadManager.StartPendingThreads(this.settings.GetConcurrency());
	}

	/// <summary>
	/// Runs on the job threads, which reuse their report, so its values are read here and shown on
	/// the UI thread.
	/// </summary>
	private void OnStatus(StatusReport report)
	{
		string[] row = new string[] { report.method_2().ToString(), CopyPage.statusTexts[(int)report.method_4()], report.method_6() + "/" + report.method_0(), report.method_14() };
		this.BeginInvoke(new MethodInvoker(() => this.ShowReport(row)));
	}

	private void ShowReport(string[] row)
	{
		ListViewItem item = new ListViewItem(row);
		item.Name = row[0];
		int index = this.list_Jobs.Items.IndexOfKey(row[0]);
		if (index < 0)
		{
			this.list_Jobs.Items.Add(item);
		}
		else
		{
			this.list_Jobs.Items[index] = item;
		}
	}
}
