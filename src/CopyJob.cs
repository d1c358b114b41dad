using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// What a copy job reports: started, copying, retrying, finished, failed, and all jobs stopped.
/// </summary>
public enum StatusCode
{
    const_0,
    const_1,
    const_2,
    const_3,
    const_4,
    const_5
}

public class StatusReport
{
    private int totalBytes;
    private int jobId;
    private StatusCode status;
    private long copiedBytes;
    private string message = "";

    public int method_0()
    {
        return totalBytes;
    }

    public void method_1(int value)
    {
        totalBytes = value;
    }

    public int method_2()
    {
        return jobId;
    }

    public void method_3(int value)
    {
        jobId = value;
    }

    public StatusCode method_4()
    {
        return status;
    }

    public void method_5(StatusCode value)
    {
        status = value;
    }

    public long method_6()
    {
        return copiedBytes;
    }

    public void method_7(long value)
    {
        copiedBytes = value;
    }

    public string method_14()
    {
        return message;
    }

    public void method_15(string value)
    {
        message = value;
    }
}

/// <summary>
/// Writes a job's progress into its report and hands the report to gdelegate4_0.
/// </summary>
public class ProgressReporter
{
    public ProgressReporter.ProgressCallback gdelegate4_0;
    private StatusReport report;

    public ProgressReporter(StatusReport report)
    {
        this.report = report;
    }

    public void method_0(StatusCode status, long copiedBytes, string message)
    {
        report.method_5(status);
        report.method_7(copiedBytes);
        report.method_15(message);
        gdelegate4_0(report);
    }

    public delegate void ProgressCallback(StatusReport report);
}

/// <summary>
/// Copies every file under sourcePath that matches filter to the same relative path under
/// targetPath.
/// </summary>
public class JobRunner
{
    public Dictionary<string, string> dictionary_0 = new Dictionary<string, string>();
    private string sourcePath;
    private string targetPath;
    private string filter;
    private int retryCount;

    public JobRunner(string sourcePath, string targetPath, string filter, int retryCount)
    {
        this.sourcePath = sourcePath;
        this.targetPath = targetPath;
        this.filter = filter;
        this.retryCount = retryCount;
    }

    /// <summary>
    /// Fills dictionary_0 and returns the total size of its files in bytes. A missing source
    /// folder throws.
    /// </summary>
    public long method_1()
    {
        long total = 0;
        string root = Path.GetFullPath(sourcePath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string pattern = string.IsNullOrEmpty(filter) ? "*" : filter;
        foreach (string file in Directory.GetFiles(root, pattern, SearchOption.AllDirectories))
        {
            dictionary_0[file] = Path.Combine(targetPath, file.Substring(root.Length));
            total += new FileInfo(file).Length;
        }
        return total;
    }

    public void method_4(ProgressReporter reporter)
    {
        long copied = 0;
        foreach (KeyValuePair<string, string> pair in dictionary_0)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(pair.Value));
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    File.Copy(pair.Key, pair.Value, true);
                    break;
                }
                catch (Exception exception) when (attempt < retryCount)
                {
                    reporter.method_0(StatusCode.const_2, copied, exception.Message);
                }
            }
            copied += new FileInfo(pair.Key).Length;
            reporter.method_0(StatusCode.const_1, copied, pair.Key);
        }
        reporter.method_0(StatusCode.const_3, copied, "");
    }
}
