/*
 * Controls one libVLC media player through VlcWrapper helpers and direct LibVlc calls. The
 * constructor obtains the instance handle, and Play creates the player lazily from that instance
 * and windowHandle, so SetWindowHandle must come before the first Play. Pause, Resume, SetTime,
 * GetLengthSeconds and GetState pass the player handle unchecked, so they need a prior Play.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Timers;

internal class VlcPlayer
{
	private IntPtr vlcInstance = IntPtr.Zero;

	private IntPtr mediaPlayer = IntPtr.Zero;

	private IntPtr windowHandle;

	public VlcPlayer()
	{
		this.vlcInstance = VlcWrapper.smethod_0();
	}

	public void SetWindowHandle(IntPtr handle)
	{
		this.windowHandle = handle;
	}

	public void ReleaseMediaPlayer()
	{
		if (this.mediaPlayer != IntPtr.Zero)
		{
			VlcWrapper.smethod_3(this.mediaPlayer);
			// Zeroing lets the next Play create a new player, for example one built with a newly
			// set window handle.
			this.mediaPlayer = IntPtr.Zero;
		}
	}

	public bool Play(string mediaPath)
	{
		if (this.mediaPlayer == IntPtr.Zero)
		{
			this.mediaPlayer = VlcWrapper.smethod_2(this.vlcInstance, this.windowHandle);
		}
		return VlcWrapper.smethod_4(this.vlcInstance, this.mediaPlayer, mediaPath);
	}

	public void Pause()
	{
		VlcWrapper.smethod_5(this.mediaPlayer);
	}

	public void Dispose()
	{
		VlcWrapper.smethod_1(this.vlcInstance);
		this.ReleaseMediaPlayer();
	}

	public void Resume()
	{
		VlcWrapper.smethod_14(this.mediaPlayer);
	}

	public void SetVolume(int volume)
	{
		if (this.mediaPlayer != IntPtr.Zero)
		{
			VlcWrapper.LibVlc.libvlc_audio_set_volume(this.mediaPlayer, volume);
		}
	}

	public int GetVolume(int volume)
	{
		if (this.mediaPlayer != IntPtr.Zero)
		{
			return VlcWrapper.LibVlc.libvlc_audio_get_volume(this.mediaPlayer);
		}
		return 0;
	}

	public void VolumeUp()
	{
		if (this.mediaPlayer != IntPtr.Zero)
		{
			// Scales by 10% and rounds up: 5 becomes 6 and 1 becomes 2, while 0 stays 0; nothing
			// here caps the result.
			this.SetVolume((int)Math.Ceiling((double)((float)VlcWrapper.LibVlc.libvlc_audio_get_volume(this.mediaPlayer) * 1.1f)));
		}
	}

	public void VolumeDown()
	{
		if (this.mediaPlayer != IntPtr.Zero)
		{
			// Floor of 90%: 5 becomes 4 and 1 becomes 0.
			this.SetVolume((int)Math.Floor((float)((float)VlcWrapper.LibVlc.libvlc_audio_get_volume(this.mediaPlayer) * 0.9f)));
		}
	}

	public int GetPosition()
	{
		if (this.mediaPlayer != IntPtr.Zero)
		{
			// libVLC reports position as a fraction of the length; scaling to a whole percent
			// truncates, so 0.456 gives 45.
			return (int)(100f * VlcWrapper.LibVlc.libvlc_media_player_get_position(this.mediaPlayer));
		}
		return 0;
	}

	public int GetTrackCount()
	{
		if (this.mediaPlayer != IntPtr.Zero)
		{
			return VlcWrapper.smethod_12(this.mediaPlayer);
		}
		return 0;
	}

	public void SetTime(double seconds)
	{
		VlcWrapper.LibVlc.libvlc_media_player_set_time(this.mediaPlayer, (long)(seconds * 1000.0));
	}

	public void SetPosition(int position)
	{
		if (this.mediaPlayer != IntPtr.Zero)
		{
			VlcWrapper.LibVlc.libvlc_media_player_set_position(this.mediaPlayer, (float)position / 100f);
		}
	}

	public void SeekForward()
	{
		int num = this.GetPosition();
		// Steps ten percentage points of the length, not ten seconds: at 95 this asks for 105, and
		// at 3 SeekBackward asks for -7, with no clamping before SetPosition.
		this.SetPosition(num + 10);
	}

	public void SeekBackward()
	{
		int num = this.GetPosition();
		this.SetPosition(num - 10);
	}

	public bool HasMediaPlayer()
	{
		return IntPtr.Zero != this.mediaPlayer;
	}

	public bool IsPlaying()
	{
		return this.mediaPlayer != IntPtr.Zero && VlcWrapper.smethod_9(this.mediaPlayer);
	}

	public long GetTimeSeconds()
	{
		if (this.mediaPlayer != IntPtr.Zero)
		{
			// libVLC time is in milliseconds, and integer division drops the remainder, so 12999
			// ms reads as 12 s.
			return VlcWrapper.LibVlc.libvlc_media_player_get_time(this.mediaPlayer) / 1000L;
		}
		return 0L;
	}

	public long GetLengthSeconds()
	{
		return VlcWrapper.LibVlc.libvlc_media_player_get_length(this.mediaPlayer) / 1000L;
	}

	public int GetState()
	{
		return VlcWrapper.LibVlc.libvlc_media_player_get_state(this.mediaPlayer);
	}

	public List<IntPtr> FindVlcWindows(IntPtr parentHandle)
	{
		VlcPlayer.WindowCollector collector = new VlcPlayer.WindowCollector();
		collector.WindowHandles = new List<IntPtr>();
		// EnumChildWindows runs the callback for each child before returning, so the list is
		// complete when handed back.
		NativeMethods.EnumChildWindows(parentHandle, new NativeMethods.GDelegate2(collector.CollectVlcWindow), 0);
		return collector.WindowHandles;
	}

	public bool DisableWindow(IntPtr handle)
	{
		return NativeMethods.EnableWindow(handle, false);
	}

	private sealed class WindowCollector
	{
		public List<IntPtr> WindowHandles;
        
		public bool CollectVlcWindow(IntPtr handle, int lParam)
		{
			StringBuilder stringBuilder = new StringBuilder(256);
			NativeMethods.GetClassNameW(handle, stringBuilder, stringBuilder.Capacity);
			// Any class name containing VLC MSW is kept, and returning true keeps the enumeration
			// going over the remaining children.
			if (stringBuilder.ToString().IndexOf("VLC MSW") >= 0)
			{
				this.WindowHandles.Add(handle);
			}
			return true;
		}
	}
}
