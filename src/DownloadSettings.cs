/// <summary>
/// Holds download options behind get/set pairs: an enabled flag that starts false, a download
/// folder path with a fixed default, and concurrency, retry and timeout counts that start at 5.
/// Each count setter stores the value and then raises anything under 3 to 3, so SetRetries(1)
/// leaves 3.
/// </summary>
internal class DownloadSettings
{
	private bool enabled;

	private string downloadPath = "D:\\TS助手下载";

    private int concurrency = 5;
    private int retries = 5;
    private int timeout = 5;

	public string GetDownloadPath()
	{
		return this.downloadPath;
	}

	public void SetDownloadPath(string value)
	{
		this.downloadPath = value;
	}

	public bool GetEnabled()
	{
		return this.enabled;
	}

	public void SetEnabled(bool value)
	{
		this.enabled = value;
	}

	public int GetConcurrency()
	{
		return this.concurrency;
	}

	public void SetConcurrency(int value)
	{
		this.concurrency = value;
		if (this.concurrency < 3)
		{
			this.concurrency = 3;
		}
	}

	public int GetRetries()
	{
		return this.retries;
	}

	public void SetRetries(int value)
	{
		this.retries = value;
		if (this.retries < 3)
		{
			this.retries = 3;
		}
	}

	public int GetTimeout()
	{
		return this.timeout;
	}

	public void SetTimeout(int value)
	{
		this.timeout = value;
		if (this.timeout < 3)
		{
			this.timeout = 3;
		}
	}
}
