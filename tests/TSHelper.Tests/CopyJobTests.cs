using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class CopyJobTests : IDisposable
{
    private readonly string root = Path.Combine(Path.GetTempPath(), "tshelper-copy-" + Guid.NewGuid().ToString("N"));
    private readonly List<Tuple<int, StatusCode, string>> reports = new List<Tuple<int, StatusCode, string>>();

    public CopyJobTests()
    {
        Directory.CreateDirectory(Path.Combine(root, "src", "sub"));
        File.WriteAllText(Path.Combine(root, "src", "a.txt"), "hello");
        File.WriteAllText(Path.Combine(root, "src", "sub", "b.txt"), "world");
        File.WriteAllText(Path.Combine(root, "src", "sub", "c.bin"), "binary");
    }

    public void Dispose()
    {
        Directory.Delete(root, true);
    }

    private string PathOf(string name)
    {
        return Path.Combine(root, name);
    }

    private ThreadManager Manager()
    {
        ThreadManager manager = new ThreadManager();
        manager.AddStatusHandler(report =>
        {
            lock (reports)
                reports.Add(Tuple.Create(report.method_2(), report.method_4(), report.method_14()));
        });
        return manager;
    }

    private string Statuses(int jobId)
    {
        lock (reports)
            return string.Join(",", reports.Where(r => r.Item1 == jobId).Select(r => (int)r.Item2).Distinct());
    }

    private void WaitForAllStopped()
    {
        Assert.True(TestSupport.WaitFor(() => Statuses(0) == "5"));
    }

    [Fact]
    public void QueuedJobsCopyTheirFilesOneAfterTheOther()
    {
        ThreadManager manager = Manager();
        manager.StartJob(PathOf("src"), PathOf("txt"), 1, "*.txt");
        manager.StartJob(PathOf("src"), PathOf("all"), 2, "");
        manager.StartPendingThreads(1);
        WaitForAllStopped();

        Assert.True(File.Exists(PathOf("txt/a.txt")) && File.Exists(PathOf("txt/sub/b.txt")));
        Assert.False(File.Exists(PathOf("txt/sub/c.bin")));
        Assert.Equal("binary", File.ReadAllText(PathOf("all/sub/c.bin")));
        Assert.Equal("0,1,3", Statuses(1));
        Assert.Equal("0,1,3", Statuses(2));
        lock (reports)
        {
            // Job 2 starts from job 1's finish, after job 1 has copied its last file.
            int firstCopied = reports.FindLastIndex(r => r.Item1 == 1 && r.Item2 == StatusCode.const_1);
            Assert.True(firstCopied < reports.FindIndex(r => r.Item1 == 2));
            Assert.True(reports.FindLastIndex(r => r.Item2 == StatusCode.const_3) < reports.FindIndex(r => r.Item2 == StatusCode.const_5));
        }
        // One watcher reports the end once.
        System.Threading.Thread.Sleep(300);
        lock (reports)
            Assert.Single(reports, r => r.Item2 == StatusCode.const_5);
    }

    [Fact]
    public void MissingSourceFailsAndTheNextJobStillRuns()
    {
        ThreadManager manager = Manager();
        manager.StartJob(PathOf("missing"), PathOf("out1"), 1, "");
        manager.StartJob(PathOf("src"), PathOf("out2"), 2, "");
        manager.StartPendingThreads(1);
        WaitForAllStopped();

        Assert.Equal("0,4", Statuses(1));
        lock (reports)
            Assert.NotEmpty(reports.First(r => r.Item2 == StatusCode.const_4).Item3);
        Assert.Equal("0,1,3", Statuses(2));
        Assert.True(File.Exists(PathOf("out2/a.txt")));

        // Once the source is there, the failed job runs again.
        Directory.CreateDirectory(PathOf("missing"));
        File.WriteAllText(PathOf("missing/d.txt"), "again");
        manager.RestartThread(0);
        Assert.True(TestSupport.WaitFor(() => Statuses(1) == "0,4,1,3"), Statuses(1));
        Assert.Equal("again", File.ReadAllText(PathOf("out1/d.txt")));
    }

    [Fact]
    public void FailedCopyIsRetriedThenThrows()
    {
        JobRunner runner = new JobRunner(PathOf("src"), PathOf("out"), "a.txt", 2);
        Assert.Equal(5, runner.method_1());
        // A file that goes missing after the listing fails every copy.
        File.Delete(PathOf("src/a.txt"));
        List<int> seen = new List<int>();
        ProgressReporter reporter = new ProgressReporter(new StatusReport());
        reporter.gdelegate4_0 = report => seen.Add((int)report.method_4());

        Assert.Throws<FileNotFoundException>(() => runner.method_4(reporter));
        Assert.Equal(new[] { 2, 2 }, seen);
    }

    [Fact]
    public void DownloadSettingsRaisesLowValuesToThree()
    {
        DownloadSettings settings = new DownloadSettings();
        settings.SetConcurrency(2);
        settings.SetRetries(7);
        Assert.Equal(3, settings.GetConcurrency());
        Assert.Equal(7, settings.GetRetries());
    }

    [Fact]
    public void CopyPageQueuesAJobAndListsItsEnd()
    {
        using (Form form = new Form())
        {
            CopyPage page = new CopyPage();
            form.Controls.Add(page);
            form.Show();
            TestSupport.Field<TextBox>(page, "txt_Source").Text = PathOf("src");
            TestSupport.Field<TextBox>(page, "txt_Target").Text = PathOf("page");
            TestSupport.Field<Button>(page, "btn_Start").PerformClick();

            ListView list = TestSupport.Field<ListView>(page, "list_Jobs");
            Assert.True(TestSupport.WaitFor(() => list.Items.IndexOfKey("1") >= 0 && list.Items[list.Items.IndexOfKey("1")].SubItems[1].Text == "完成"));
            Assert.Equal("16/16", list.Items[list.Items.IndexOfKey("1")].SubItems[2].Text);
            Assert.True(File.Exists(PathOf("page/sub/c.bin")));
        }
    }
}
