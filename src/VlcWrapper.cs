using System;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// libVLC 3 imports, as VlcPlayer calls them. "libvlc" is mapped to the system's libVLC by the
/// dllmap in App.config.
/// </summary>
internal static class VlcWrapper
{
	public static IntPtr smethod_0()
	{
		return VlcWrapper.LibVlc.libvlc_new(0, null);
	}

	public static void smethod_1(IntPtr instance)
	{
		VlcWrapper.LibVlc.libvlc_release(instance);
	}

	/// <summary>
	/// A new media player that draws into handle: a Win32 window on Windows, an X window id
	/// elsewhere.
	/// </summary>
	public static IntPtr smethod_2(IntPtr instance, IntPtr handle)
	{
		IntPtr player = VlcWrapper.LibVlc.libvlc_media_player_new(instance);
		if (Environment.OSVersion.Platform == PlatformID.Win32NT)
		{
			VlcWrapper.LibVlc.libvlc_media_player_set_hwnd(player, handle);
		}
		else
		{
			VlcWrapper.LibVlc.libvlc_media_player_set_xwindow(player, (uint)handle.ToInt64());
		}
		return player;
	}

	public static void smethod_3(IntPtr player)
	{
		VlcWrapper.LibVlc.libvlc_media_player_stop(player);
		VlcWrapper.LibVlc.libvlc_media_player_release(player);
	}

	/// <summary>
	/// Plays location (a file:/// URI or a network URL) and tells whether it is playing. Play
	/// returns while the media is still opening, so this waits up to five seconds for it to leave
	/// the Opening and Buffering states.
	/// </summary>
	public static bool smethod_4(IntPtr instance, IntPtr player, string location)
	{
		// libvlc_media_new_location takes a URL only: a location without a scheme leaves the player opening, and the next stop crashes libVLC.
		if (!location.Contains("://"))
		{
			return false;
		}
		IntPtr media = VlcWrapper.LibVlc.libvlc_media_new_location(instance, location);
		if (media == IntPtr.Zero)
		{
			return false;
		}
		VlcWrapper.LibVlc.libvlc_media_player_set_media(player, media);
		VlcWrapper.LibVlc.libvlc_media_release(media);
		if (VlcWrapper.LibVlc.libvlc_media_player_play(player) != 0)
		{
			return false;
		}
		for (int waited = 0; waited < 5000; waited += 20)
		{
			int state = VlcWrapper.LibVlc.libvlc_media_player_get_state(player);
			if (state > 2)
			{
				break;
			}
			Thread.Sleep(20);
		}
		return VlcWrapper.smethod_9(player);
	}

	public static void smethod_5(IntPtr player)
	{
		VlcWrapper.LibVlc.libvlc_media_player_set_pause(player, 1);
	}

	public static bool smethod_9(IntPtr player)
	{
		return VlcWrapper.LibVlc.libvlc_media_player_is_playing(player) != 0;
	}

	public static int smethod_12(IntPtr player)
	{
		return VlcWrapper.LibVlc.libvlc_video_get_track_count(player);
	}

	public static void smethod_14(IntPtr player)
	{
		VlcWrapper.LibVlc.libvlc_media_player_play(player);
	}

	internal static class LibVlc
	{
		[DllImport("libvlc")]
		public static extern IntPtr libvlc_new(int argc, string[] argv);

		[DllImport("libvlc")]
		public static extern void libvlc_release(IntPtr instance);

		[DllImport("libvlc")]
		public static extern IntPtr libvlc_media_new_location(IntPtr instance, string location);

		[DllImport("libvlc")]
		public static extern void libvlc_media_release(IntPtr media);

		[DllImport("libvlc")]
		public static extern IntPtr libvlc_media_player_new(IntPtr instance);

		[DllImport("libvlc")]
		public static extern void libvlc_media_player_release(IntPtr player);

		[DllImport("libvlc")]
		public static extern void libvlc_media_player_set_hwnd(IntPtr player, IntPtr hwnd);

		[DllImport("libvlc")]
		public static extern void libvlc_media_player_set_xwindow(IntPtr player, uint drawable);

		[DllImport("libvlc")]
		public static extern void libvlc_media_player_set_media(IntPtr player, IntPtr media);

		[DllImport("libvlc")]
		public static extern int libvlc_media_player_play(IntPtr player);

		[DllImport("libvlc")]
		public static extern void libvlc_media_player_set_pause(IntPtr player, int pause);

		[DllImport("libvlc")]
		public static extern void libvlc_media_player_stop(IntPtr player);

		[DllImport("libvlc")]
		public static extern int libvlc_media_player_is_playing(IntPtr player);

		[DllImport("libvlc")]
		public static extern int libvlc_video_get_track_count(IntPtr player);

		[DllImport("libvlc")]
		public static extern int libvlc_audio_set_volume(IntPtr player, int volume);

		[DllImport("libvlc")]
		public static extern int libvlc_audio_get_volume(IntPtr player);

		[DllImport("libvlc")]
		public static extern float libvlc_media_player_get_position(IntPtr player);

		[DllImport("libvlc")]
		public static extern void libvlc_media_player_set_position(IntPtr player, float position);

		[DllImport("libvlc")]
		public static extern void libvlc_media_player_set_time(IntPtr player, long time);

		[DllImport("libvlc")]
		public static extern long libvlc_media_player_get_time(IntPtr player);

		[DllImport("libvlc")]
		public static extern long libvlc_media_player_get_length(IntPtr player);

		[DllImport("libvlc")]
		public static extern int libvlc_media_player_get_state(IntPtr player);
	}
}
