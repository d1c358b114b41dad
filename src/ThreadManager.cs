/*
 * Runs copy jobs on their own threads in small batches and reports progress through a shared
 * multicast handler. StartJob only queues an unstarted thread. StartPendingThreads starts some,
 * and the handler registered in the constructor starts one more whenever a report with code
 * const_4 or const_3 arrives, so each finished or failed job pulls in the next. A background
 * monitor raises a const_5 report once no thread is left unstopped. The threads and jobs lists are
 * parallel by index and are changed only under a lock on threads.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

public class ThreadManager
{
    /// <summary>
    /// Replaced as a whole by the compare-exchange loops below, so a reader sees either the old
    /// list or the new one, never a half-built one.
    /// </summary>
    private StatusHandler statusHandlers;
    /// <summary>
    /// RunJob reads this when the job starts running, so a change affects queued jobs that have not
    /// started yet.
    /// </summary>
    public int RetryCount = 3;
    private List<Thread> threads = new List<Thread>();
    // What each thread in threads runs, at the same index, so a stopped job can run again.
    private List<ThreadStart> jobs = new List<ThreadStart>();
    private Thread monitor;

    public ThreadManager()
    {
        AddStatusHandler(new StatusHandler(OnStatusChanged));
    }

    private void OnStatusChanged(StatusReport report)
    {
        if ((report.method_4() == StatusCode.const_4) || (report.method_4() == StatusCode.const_3))
        {
            this.StartPendingThreads(1);
        }
    }

    public void StartJob(string sourcePath, string targetPath, int jobId = 0, string filter = "")
    {
        // The lambda captures the arguments so RestartThread can run the same job again; the
        // thread stays unstarted until StartPendingThreads picks it.
        ThreadStart job = () => this.RunJob(sourcePath, targetPath, filter, jobId);
        Thread item = new Thread(job);
        lock (threads)
        {
            threads.Add(item);
            jobs.Add(job);
        }
    }

    public void RestartThread(int index)
    {
        lock (threads)
        {
            // Only a finished or aborted thread is replaced; a running or still-queued one is left
            // as it is.
            if ((threads[index].ThreadState == ThreadState.Aborted) || (threads[index].ThreadState == ThreadState.Stopped))
            {
                // A thread runs only once, so the job runs again on a new one.
                threads[index] = new Thread(jobs[index]);
                threads[index].Start();
            }
        }
    }

    public void ClearThreads()
    {
        lock (threads)
        {
            threads.Clear();
            jobs.Clear();
        }
    }

    public void StartPendingThreads(int count = 3)
    {
        int num = 0;
        // Each pass starts at most one thread, the first startable one in list order; with count 3
        // and five queued jobs, the first three start, and with fewer queued the extra passes do
        // nothing.
        while (num < count)
        {
            List<Thread> list;
            Monitor.Enter(list = threads);
            try
            {
                for (int i = 0; i < threads.Count; i++)
                {
                    if ((threads[i].ThreadState == ThreadState.Unstarted) || (threads[i].ThreadState == ThreadState.Suspended))
                    {
                        threads[i].Start();
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(list);
            }
            num++;
        }
        // The monitor starts after the threads, so its first check sees them as running.
        this.StartMonitor();
    }

    public void StartMonitor()
    {
        lock (threads)
        {
            // One watcher at a time, so the all-stopped report is raised once.
            if ((monitor != null) && monitor.IsAlive)
            {
                return;
            }
            monitor = new Thread(this.MonitorThreads) {
                IsBackground = true
            };
            monitor.Start();
        }
    }

    public void AbortThreads()
    {
        List<Thread> list;
        Monitor.Enter(list = threads);
        try
        {
            for (int i = 0; i < threads.Count; i++)
            {
                if (threads[i].ThreadState == ThreadState.Unstarted)
                {
                    // A queued job that never started is dropped: an aborted thread that was never
                    // started would neither run nor stop.
                    threads.RemoveAt(i);
                    // The decrement keeps i on the element that shifted into this slot, and
                    // removing from both lists keeps them aligned.
                    jobs.RemoveAt(i--);
                }
                else if (threads[i].ThreadState != ThreadState.Stopped)
                {
                    threads[i].Abort();
                }
            }
        }
        finally
        {
            Monitor.Exit(list);
        }
    }

    [SpecialName]
    public void AddStatusHandler(StatusHandler handler)
    {
        StatusHandler current = statusHandlers;
        StatusHandler expected;
        // Retries whenever another thread changed the list between the read and the swap, so no
        // concurrent addition is lost.
        do
        {
            expected = current;
            StatusHandler combined = (StatusHandler) Delegate.Combine(expected, handler);
            current = Interlocked.CompareExchange<StatusHandler>(ref this.statusHandlers, combined, expected);
        }
        while ((object) current != (object) expected);
    }

    [SpecialName]
    public void RemoveStatusHandler(StatusHandler handler)
    {
        StatusHandler current = statusHandlers;
        StatusHandler expected;
        do
        {
            expected = current;
            // If the handler is not in the list, the list comes back unchanged and the swap still
            // succeeds.
            StatusHandler remaining = (StatusHandler) Delegate.Remove(expected, handler);
            current = Interlocked.CompareExchange<StatusHandler>(ref this.statusHandlers, remaining, expected);
        }
        while ((object) current != (object) expected);
    }

    private void RunJob(string sourcePath, string targetPath, string filter, int jobId = 0)
    {
        try
        {
            StatusReport report = new StatusReport();
            report.method_3(jobId);
            report.method_5(StatusCode.const_0);
            // The first report carries only the job id and const_0, so handlers learn the job
            // began before the runner is built.
            statusHandlers.Invoke(report);
            JobRunner runner = new JobRunner(sourcePath, targetPath, filter, RetryCount);
            runner.dictionary_0.Clear();
            report.method_5(StatusCode.const_0);
            // The same report object is reused, now carrying the runner's method_1 value.
            report.method_1((int) runner.method_1());
            statusHandlers.Invoke(report);
            ProgressReporter reporter = new ProgressReporter(report) {
                gdelegate4_0 = new ProgressReporter.ProgressCallback(this.statusHandlers.Invoke)
            };
            runner.method_4(reporter);
        }
        catch (Exception exception)
        {
            // Any failure becomes a fresh const_4 report, which through OnStatusChanged also
            // starts the next queued thread.
            StatusReport errorReport = new StatusReport();
            errorReport.method_3(jobId);
            errorReport.method_1(0);
            errorReport.method_5(StatusCode.const_4);
            errorReport.method_15(exception.Message);
            statusHandlers.Invoke(errorReport);
            Console.WriteLine(exception.Message);
        }
    }

    private void MonitorThreads()
    {
        bool running;
        do
        {
            running = false;
            List<Thread> list;
            Monitor.Enter(list = threads);
            try
            {
                for (int i = 0; i < threads.Count; i++)
                {
                    // Unstarted threads count as not stopped, so the monitor keeps polling every
                    // 100 ms while jobs are still queued; with an empty list it reports at once
                    // and exits.
                    if (threads[i].ThreadState != ThreadState.Stopped)
                    {
                        running = true;
                        break;
                    }
                }
            }
            finally
            {
                Monitor.Exit(list);
            }
            if (!running)
            {
                StatusReport report = new StatusReport();
                report.method_5(StatusCode.const_5);
                statusHandlers.Invoke(report);
            }
            Thread.Sleep(100);
        }
        while (running);
    }

    public delegate void StatusHandler(StatusReport report);
}
