/*
 * Saves pages from one website into folders under the application directory, driven by a saved
 * catalogue file. The batch button parses course headings and lesson links from that file and
 * creates one folder per course. Each lesson loads in its own hidden WebBrowser, whose handler
 * extracts chapter entries and starts another hidden browser per chapter. That browser's handler
 * writes the rendered HTML to the chapter folder, and every browser carries its target folder in
 * Tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;

public class frmDownLoads : Form
{
    #region 属性

    string[] Ok;

    List<string> listCourse;

    /// <summary>
    /// Root of all saved folders; its trailing backslash lets course names be appended directly.
    /// </summary>
    string saveRoot = AppDomain.CurrentDomain.BaseDirectory + "课本\\";

    #endregion 属性

    private System.ComponentModel.IContainer components = null;
    private SplitContainer splitContainer1;
    private TextBox txt_Url;
    private Button btn_Open;
    private Button button1;
    private Label label1;
    private WebBrowser webBrowser1;

    public frmDownLoads()
    {
        InitializeComponent();
    }
    /// <summary>
    /// Fetches url synchronously and decodes it as UTF-8 when encode is "UTF8", otherwise with
    /// Encoding.Default. Every exception is swallowed, so a network error, a bad URL, or a null or
    /// empty url all return "".
    /// </summary>
    public static string DownloadText(string url, string encode)
    {
        string html = "";
        try
        {
            if (!string.IsNullOrEmpty(url))
            {
                System.Net.WebRequest myWebRequest = System.Net.WebRequest.Create(url);
                using (System.Net.WebResponse myWebResponse = myWebRequest.GetResponse())	 //发送请求并获取相应回应数据
                using (System.IO.Stream myResponseStream = myWebResponse.GetResponseStream())	//得到回应的html字符流
                {
                    System.Text.Encoding encoding = System.Text.Encoding.Default;
                    if (encode == "UTF8")
                        encoding = System.Text.Encoding.UTF8;
                    else if (encode == "Default")
                        encoding = System.Text.Encoding.Default;
                    using (System.IO.StreamReader myStreamReader = new System.IO.StreamReader(myResponseStream, encoding))   //开始读取html
                        html = myStreamReader.ReadToEnd();
                }
            }
        }
        catch { }
        return html;
    }

    void searchURL(string url, string dir)
    {
        // This local browser shadows the form's visible one. Attaching the handler after Navigate
        // still works because the page completes later on the UI message loop.
        WebBrowser webBrowser1 = new WebBrowser();
        webBrowser1.Tag = dir;
        webBrowser1.Navigate(url);
        webBrowser1.DocumentCompleted += WebBrowser1_DocumentCompleted1;

    }

    private void WebBrowser1_DocumentCompleted1(object sender, WebBrowserDocumentCompletedEventArgs e)
    {
        WebBrowser webbroser = (WebBrowser)sender;
        string dir = webbroser.Tag.ToString();
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        // Concatenating the html elements' InnerHtml yields the markup as rendered by the browser,
        // not the raw server response.
        HtmlElementCollection elemSrcs = webbroser.Document.GetElementsByTagName("html");

        string alldata;
        alldata = "";
        foreach (HtmlElement elemSrc in elemSrcs)
        {
            alldata += elemSrc.InnerHtml;
        }
        if (alldata.Length > 0)
        {
            // Each match is stripped down to "title,url", so a div with title Unit 1 and data-url
            // /p/5 becomes "Unit 1,/p/5". A title containing a comma splits into more than two
            // parts, and that chapter is skipped.
            var mcs = Regex.Matches(alldata, @"\<div title+.+class=""chapter""+.+\>");
            string tmp = "";
            string dir2 = dir;
            foreach (Match mc in mcs)
            {
                 tmp = mc.Value;
                tmp = tmp.Replace("<div title=\"", "");
                tmp = tmp.Replace("\" class=\"chapter\" data-url=\"", ",");
                tmp = tmp.Replace("\">", "");

                var aaa = tmp.Split(new char[] { ',' });
                if (aaa.Length == 2)
                {
                    // Each chapter gets a subfolder named by its title under the lesson folder,
                    // and the relative data-url is joined to the site root.
                    dir2 = dir + aaa[0]+"\\";
                    saveURL("https://m.lswuyou.com" +aaa[1], dir2);
                }
            }
        }
        // The chapters are read, so the catalogue page's hidden browser is done; it is disposed
        // once this event returns.
        this.BeginInvoke(new MethodInvoker(webbroser.Dispose));

    }

    void saveURL(string url, string dir)
    {
        WebBrowser webBrowser1 = new WebBrowser();
        webBrowser1.Tag = dir;
        webBrowser1.Navigate(url);
        webBrowser1.DocumentCompleted += WebBrowser1_DocumentCompleted;

    }

    private void WebBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
    {
        WebBrowser webbroser = (WebBrowser)sender;
        string dir = webbroser.Tag.ToString();
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        HtmlElementCollection elemSrcs = webbroser.Document.GetElementsByTagName("html");

        string alldata;
        alldata = "";
        foreach (HtmlElement elemSrc in elemSrcs)
        {
            alldata += elemSrc.InnerHtml;
        }
        if (alldata.Length > 0)
        {
            // The file name is fixed, so a later page saved to the same folder overwrites the
            // earlier one.
            File.WriteAllText(dir + "index.html", alldata);
        }
        // The page is saved, so its hidden browser is done; it is disposed once this event returns.
        this.BeginInvoke(new MethodInvoker(webbroser.Dispose));

    }

    private void frmDownLoads_Load(object sender, EventArgs e)
    {
        // Shows the site's home page in the visible browser; the batch download does not use it.
        webBrowser1.Navigate("https://m.lswuyou.com/c/p/home/1");
    }

    private void button1_Click(object sender, EventArgs e)
    {
        // The catalogue is read relative to the current working directory. Double quotes become
        // single quotes so the patterns below can match ', and each </ul> closes one course's link
        // group.
        string Temp = File.ReadAllText("目录.txt");
        Temp = Temp.Replace("\"", "'");
        Temp = Temp.Replace("</ul>", "|");

        var Complete = Temp.Split(new char[] { '|' });

        foreach (var item in Complete)
        {
            string dir = saveRoot;
            MatchCollection mc = Regex.Matches(item, @"\<a+.+\</a\>");
            int i = 0;
            foreach (Match m in mc)
            {
                // The group's first anchor is the course heading. Its text between javascript:;'>
                // and <i names the course folder, which parents every later anchor in the group.
                if (i == 0)
                {
                    var mCoures = Regex.Match(m.Value, @"javascript:;'\>+.+\<i");
                    var value = mCoures.Value;
                    value = value.Replace("javascript:;'>", "");
                    value = value.Replace("<i", "");

                    dir = dir + value;
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                }
                else
                {
                    // For <a href='/l/7'>Lesson 1</a>, dropping </a>, turning '> into a comma and
                    // replacing <a href=' with the site root gives "<root>/l/7,Lesson 1". That
                    // splits into the lesson URL and its folder name.
                    string value = m.Value.ToString();
                    value = value.Replace("</a>", "");
                    value = value.Replace("'>", ",");
                    value = value.Replace("<a href='", "https://m.lswuyou.com");
                    var aaa = value.Split(new char[] { ',' });
                    if (aaa.Length == 2)
                    {
                        try {
                            this.searchURL(aaa[0], dir + "\\" + aaa[1] + "\\");
                        }
                        catch (Exception)
                        {
                            // Skipping i++ here does not matter, because i only marks the first
                            // anchor and this branch comes after it. Only errors thrown while
                            // setting up the browser are caught, not failures in its later
                            // handler.
                            continue;
                        }
                    }

                }
                i++;
            }
        }
    }

    private void btn_Open_Click(object sender, EventArgs e)
    {
        // Navigates the visible browser to whatever text is typed, without checking it.
        webBrowser1.Navigate(txt_Url.Text);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The top 60-pixel panel of a horizontal split holds the label, URL box, open button and batch
    /// button, and the browser fills the lower panel. Layout stays suspended until all controls are
    /// added.
    /// </summary>
    private void InitializeComponent()
    {
        this.splitContainer1 = new SplitContainer();
        this.txt_Url = new TextBox();
        this.btn_Open = new Button();
        this.button1 = new Button();
        this.label1 = new Label();
        this.webBrowser1 = new WebBrowser();
        ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
        this.splitContainer1.Panel1.SuspendLayout();
        this.splitContainer1.Panel2.SuspendLayout();
        this.splitContainer1.SuspendLayout();
        this.SuspendLayout();
        // 
        // splitContainer1
        // 
        this.splitContainer1.Dock = DockStyle.Fill;
        this.splitContainer1.Location = new Point(0, 0);
        this.splitContainer1.Name = "splitContainer1";
        this.splitContainer1.Orientation = Orientation.Horizontal;
        this.splitContainer1.Panel1.Controls.Add(this.txt_Url);
        this.splitContainer1.Panel1.Controls.Add(this.btn_Open);
        this.splitContainer1.Panel1.Controls.Add(this.button1);
        this.splitContainer1.Panel1.Controls.Add(this.label1);
        this.splitContainer1.Panel2.Controls.Add(this.webBrowser1);
        this.splitContainer1.Size = new Size(1189, 597);
        this.splitContainer1.SplitterDistance = 60;
        this.splitContainer1.TabIndex = 6;
        // 
        // txt_Url
        // 
        this.txt_Url.Location = new Point(103, 10);
        this.txt_Url.Name = "txt_Url";
        this.txt_Url.Size = new Size(744, 21);
        this.txt_Url.TabIndex = 9;
        // 
        // btn_Open
        // 
        this.btn_Open.Location = new Point(865, 8);
        this.btn_Open.Name = "btn_Open";
        this.btn_Open.Size = new Size(75, 23);
        this.btn_Open.TabIndex = 8;
        this.btn_Open.Text = "打开";
        this.btn_Open.UseVisualStyleBackColor = true;
        this.btn_Open.Click += new EventHandler(this.btn_Open_Click);
        // 
        // button1
        // 
        this.button1.Location = new Point(964, 3);
        this.button1.Name = "button1";
        this.button1.Size = new Size(75, 23);
        this.button1.TabIndex = 7;
        this.button1.Text = "button1";
        this.button1.UseVisualStyleBackColor = true;
        this.button1.Click += new EventHandler(this.button1_Click);
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new Point(55, 14);
        this.label1.Name = "label1";
        this.label1.Size = new Size(41, 12);
        this.label1.TabIndex = 6;
        this.label1.Text = "网址：";
        // 
        // webBrowser1
        // 
        this.webBrowser1.Dock = DockStyle.Fill;
        this.webBrowser1.Location = new Point(0, 0);
        this.webBrowser1.MinimumSize = new Size(20, 20);
        this.webBrowser1.Name = "webBrowser1";
        this.webBrowser1.Size = new Size(1189, 533);
        this.webBrowser1.TabIndex = 0;
        // 
        // frmDownLoads
        // 
        this.AutoScaleDimensions = new SizeF(6F, 12F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(1189, 597);
        this.Controls.Add(this.splitContainer1);
        this.Name = "frmDownLoads";
        this.Text = "批量视频下工合并";
        this.Load += new EventHandler(this.frmDownLoads_Load);
        this.splitContainer1.Panel1.ResumeLayout(false);
        this.splitContainer1.Panel1.PerformLayout();
        this.splitContainer1.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
        this.splitContainer1.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
