using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Xunit;

public class PlayerTests
{
    private static readonly string Clip = "file:///" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "clip.mp4");

    private static Form Show(MediaPlayer player)
    {
        Form form = new Form();
        player.Dock = DockStyle.Fill;
        form.Controls.Add(player);
        form.Show();
        return form;
    }

    [Fact]
    public void OpenMediaPlaysAndShowsTheLengthThenStopResets()
    {
        MediaPlayer player = new MediaPlayer();
        using (Show(player))
        {
            player.OpenMedia(Clip);
            VlcPlayer vlc = TestSupport.Field<VlcPlayer>(player, "vlcPlayer");
            Assert.True(vlc.IsPlaying());
            Label length = TestSupport.Field<Label>(player, "lab_Length");
            Assert.True(TestSupport.WaitFor(() => length.Text == "00:00:04"), length.Text);
            MediaControlBar bar = TestSupport.Field<MediaControlBar>(player, "playControl1");
            Assert.True(bar.GetButtonsEnabled());
            // Unmuting goes back to the volume slider's level.
            CheckBox mute = TestSupport.Field<CheckBox>(player, "checkBox1");
            mute.Checked = true;
            Assert.Equal(0, vlc.GetVolume(0));
            mute.Checked = false;
            Assert.Equal(70, vlc.GetVolume(0));

            player.StopMedia();
            Assert.Equal("00:00:00", length.Text);
            Assert.Equal("00:00:00", TestSupport.Field<Label>(player, "lab_Time").Text);
            Assert.False(bar.GetButtonsEnabled());
            Assert.False(vlc.HasMediaPlayer());
        }
    }

    [Fact]
    public void PauseThenResume()
    {
        MediaPlayer player = new MediaPlayer();
        using (Show(player))
        {
            player.OpenMedia(Clip);
            VlcPlayer vlc = TestSupport.Field<VlcPlayer>(player, "vlcPlayer");
            player.PauseMedia();
            Assert.True(TestSupport.WaitFor(() => vlc.GetState() == 4), "paused");
            player.ResumeMedia();
            Assert.True(TestSupport.WaitFor(() => vlc.IsPlaying()), "playing");
            player.StopMedia();
        }
    }

    [Fact]
    public void FullScreenAndBackKeepsTheProgressGoing()
    {
        MediaPlayer player = new MediaPlayer();
        using (Form form = Show(player))
        {
            player.OpenMedia(Clip);
            VlcPlayer vlc = TestSupport.Field<VlcPlayer>(player, "vlcPlayer");
            player.PauseMedia();
            Assert.True(TestSupport.WaitFor(() => vlc.GetState() == 4), "paused");
            Stopwatch watch = Stopwatch.StartNew();
            player.SetFullScreen(true);
            // The cursor is hidden later, without holding up the window.
            Assert.True(watch.ElapsedMilliseconds < 2000, watch.ElapsedMilliseconds.ToString());
            Assert.NotSame(form, player.Parent);
            player.SetFullScreen(false);
            Assert.Same(form, player.Parent);
            Assert.True(TestSupport.Field<Timer>(player, "progressTimer").Enabled);
            // Full screen leaves the engine as it was.
            Assert.False(TestSupport.WaitFor(() => vlc.GetState() != 4, 1000), "still paused");
            player.StopMedia();
        }
    }

    [Fact]
    public void PlayingAMissingFileFails()
    {
        VlcPlayer vlc = new VlcPlayer();
        Assert.False(vlc.Play(Clip.Replace("clip", "missing")));
        Assert.False(vlc.Play(""));
        Assert.True(vlc.Play(Clip));
        vlc.ReleaseMediaPlayer();
    }

    [Fact]
    public void ControlBarTakesAClickBeforeAnyHandlerIsAdded()
    {
        using (MediaControlBar bar = new MediaControlBar())
        {
            // A paint lays out the buttons; open is the first, from x 5.
            TestSupport.Paint(bar);
            TestSupport.Call(bar, "OnMouseUp", TestSupport.Mouse(MouseButtons.Left, 20, 20));
        }
    }

    [Fact]
    public void ClickOnTheSliderScrollsToThePointer()
    {
        using (SliderControl slider = new SliderControl())
        {
            slider.Size = new System.Drawing.Size(110, 10);
            int scrolled = -1;
            slider.AddScroll((sender, e) => scrolled = e.NewValue);
            // The thumb is 10 wide, so the track runs over 100 pixels from x 5.
            TestSupport.Call(slider, "OnMouseDown", TestSupport.Mouse(MouseButtons.Left, 55, 5));
            Assert.Equal(50, scrolled);
            Assert.Equal(50, slider.GetValue());
            TestSupport.Call(slider, "OnMouseMove", TestSupport.Mouse(MouseButtons.Left, 500, 5));
            Assert.Equal(100, scrolled);
        }
    }
}
