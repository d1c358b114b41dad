/*
 * Hosts a video player inside a WinForms user control, with a seek bar, a volume slider, a mute
 * box, a right-click menu, drag-and-drop and a full-screen mode. Every menu item, the control bar
 * and clicks on the screen all route through ExecuteCommand, which calls into VlcPlayer and keeps
 * the menu labels and tags in step. Four designer timers share the playback state: one polls
 * VlcPlayer each second for time and state, one disables the player's child windows, and two show
 * and hide the controls in full screen. isPlaying, playState and playerState are separate flags,
 * set at different moments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

public class MediaPlayer : UserControl
{
    /// <summary>
    /// Backing field for the PlaybackHandler event; changed only through the compare-and-swap loops
    /// below.
    /// </summary>
    private PlaybackHandler playbackHandler;
    /// <summary>
    /// Only Playing, Paused and Stopped are ever assigned here; single clicks on the screen use it
    /// to choose between pause and resume.
    /// </summary>
    private PlayState playState;
    private bool isPlaying;
    private bool isFullScreen;
    /// <summary>
    /// The parent the control had before full screen; it receives the control again when full
    /// screen ends.
    /// </summary>
    private Control originalParent;
    /// <summary>
    /// Cursor position that mouseMoveTimer compares against to detect movement in full screen.
    /// </summary>
    private Point lastMousePosition;
    private IContainer components;
    private Timer clickTimer;
    private Timer vlcWindowTimer;
    private ContextMenuStrip contextMenuStrip1;
    private ToolStripMenuItem 打开ToolStripMenuItem;
    private ToolStripMenuItem 播放ToolStripMenuItem;
    private ToolStripMenuItem 停止ToolStripMenuItem;
    private ToolStripMenuItem 全屏ToolStripMenuItem;
    private ToolStripMenuItem 静音ToolStripMenuItem;
    private ToolStripMenuItem toolStripMenuItem1;
    private ToolStripMenuItem toolStripMenuItem2;
    private ToolStripMenuItem 关闭ToolStripMenuItem;
    private Timer mouseMoveTimer;
    private Panel panel1;
    private Timer controlsHideTimer;
    private SliderControl progressBar1;
    private Label lab_Length;
    private Label lab_Time;
    private Timer progressTimer;
    private PictureBox hwnd__Screen;
    private SliderControl progressBar2;
    private MediaControlBar playControl1;
    private Button button1;
    private VlcPlayer vlcPlayer;
    private ShellFolder audioDevice;
    /// <summary>
    /// Button of the last press on the screen; Right suppresses showing and auto-hiding controls
    /// until a menu click resets it to None.
    /// </summary>
    private MouseButtons lastMouseButton;
    /// <summary>
    /// True when no click is being timed, so the next press starts a new single-or-double-click
    /// window.
    /// </summary>
    private bool clickReady = true;
    private bool doubleClickPending;
    /// <summary>
    /// Raw state from vlcPlayer.GetState(), refreshed each progress tick; volume and mute changes
    /// apply only while it equals 3.
    /// </summary>
    private int playerState;
    /// <summary>
    /// Milliseconds counted by clickTimer since the first press, in steps of 100.
    /// </summary>
    private int clickElapsed;
    private CheckBox checkBox1;
    private ToolStripMenuItem toolStripMenuItem3;
    private Label lab_Status;

    [SpecialName]
    public void AddPlaybackHandler(MediaPlayer.PlaybackHandler handler)
    {
        // Lock-free subscribe: if another thread replaces the field between the read and the swap,
        // CompareExchange returns the newer value and the loop recombines from it.
        PlaybackHandler current = this.playbackHandler;
        PlaybackHandler comparand;
        do
        {
            comparand = current;
            PlaybackHandler value = (PlaybackHandler)Delegate.Combine((Delegate)comparand, (Delegate)handler);
            current = Interlocked.CompareExchange<PlaybackHandler>(ref this.playbackHandler, value, comparand);
        }
        while (current != comparand);
    }

    [SpecialName]
    public void RemovePlaybackHandler(MediaPlayer.PlaybackHandler handler)
    {
        // Same retry loop as AddPlaybackHandler, using Delegate.Remove instead of Combine.
        PlaybackHandler current = this.playbackHandler;
        PlaybackHandler comparand;
        do
        {
            comparand = current;
            PlaybackHandler value = (PlaybackHandler)Delegate.Remove((Delegate)comparand, (Delegate)handler);
            current = Interlocked.CompareExchange<PlaybackHandler>(ref this.playbackHandler, value, comparand);
        }
        while (current != comparand);
    }

    public MediaPlayer()
    {
        // InitializeComponent must run first, because InitializeEngine reads hwnd__Screen.Handle
        // to bind the video output.
        this.InitializeComponent();
        this.InitializeEngine();
        this.clickTimer = new Timer();
        // clickTimer keeps the default 100 ms interval, which matches the 100 added to
        // clickElapsed on each tick.
        this.clickTimer.Tick += new EventHandler(this.clickTimer_Tick);
        this.audioDevice = new ShellItemFactory().CreateFolderByScope(ItemScope.Render, FolderAccess.Multimedia);
        this.playState = MediaPlayer.PlayState.Stopped;
        // The designer creates these timers with Enabled = true, so they are stopped here until
        // playback or full screen starts them.
        this.vlcWindowTimer.Stop();
        this.mouseMoveTimer.Stop();
        this.controlsHideTimer.Stop();
        this.progressTimer.Stop();
    }

    [SpecialName]
    public int GetVolumePercent()
    {
        // Scales the device master volume from 0..1 to a whole percent; a scalar of 0.7 gives 70.
        return Convert.ToInt32(this.audioDevice.StatusService.GetMasterVolumeScalar() * 100f);
    }

    [SpecialName]
    public int ReadVolumePercent()
    {
        return this.GetVolumePercent();
    }

    [SpecialName]
    public void SetVolumePercent(int percent)
    {
        // Clamps to 0..100 before scaling; 150 becomes 1.0, -5 becomes 0.0 and 45 becomes 0.45.
        if (percent < 0)
        {
            this.audioDevice.StatusService.SetMasterVolumeScalar(0.0f);
        }
        else
        {
            if (percent > 100)
                this.audioDevice.StatusService.SetMasterVolumeScalar(1f);
            else
                this.audioDevice.StatusService.SetMasterVolumeScalar((float)percent / 100f);
        }
    }

    public void InitializeEngine()
    {
        this.vlcPlayer = new VlcPlayer();
        // Reading Handle creates the PictureBox window if needed, so VlcPlayer draws into
        // hwnd__Screen.
        this.vlcPlayer.SetWindowHandle(this.hwnd__Screen.Handle);
        this.isPlaying = false;
    }

    public void OpenMedia(string path)
    {
        if (this.vlcPlayer.Play(path))
        {
            // Starts polling for the player's child windows and for time and state; both timers
            // are stopped again by ResetPlaybackState.
            vlcWindowTimer.Start();
            this.progressTimer.Start();
            // Applies the volume slider on start, then SetMute may override it with 0 if the mute
            // box is already checked.
            this.vlcPlayer.SetVolume(this.progressBar2.GetValue());
            this.playControl1.SetPlaying(true);
            this.playControl1.SetButtonsEnabled(true);
            this.播放ToolStripMenuItem.Text = "暂停";
            // Tag 3 makes the next 播放 menu click run the pause command.
            this.播放ToolStripMenuItem.Tag = (object)3;
            this.checkBox1.Enabled = true;
            this.SetMute(this.checkBox1.Checked);
            this.playState = MediaPlayer.PlayState.Playing;
            // isPlaying comes from the player, not from the Play result, and gates full screen and
            // seeking.
            this.isPlaying = this.vlcPlayer.IsPlaying();
        }
        else
            MessageBox.Show("播放失败！");
    }

    public void PauseMedia()
    {
        this.vlcPlayer.Pause();
        this.playState = MediaPlayer.PlayState.Paused;
    }

    public void ResumeMedia()
    {
        this.vlcPlayer.Resume();
        this.playState = MediaPlayer.PlayState.Playing;
    }

    public void StopMedia()
    {
        // Full screen must end before ResetPlaybackState clears isPlaying, because SetFullScreen
        // returns early when isPlaying is false.
        if (this.isFullScreen)
            this.SetFullScreen(false);
        this.ResetPlaybackState();
        this.vlcPlayer.ReleaseMediaPlayer();
    }

    private void clickTimer_Tick(object sender, EventArgs e)
    {
        this.clickElapsed += 100;
        // Waits one system double-click interval before deciding; with a 500 ms setting the fifth
        // tick decides.
        if (this.clickElapsed < SystemInformation.DoubleClickTime)
            return;
        this.clickTimer.Stop();
        // A second press arrived within the window, so the gesture toggles full screen instead of
        // pause or resume.
        if (this.doubleClickPending)
        {
            this.ToggleFullScreen((object)null, (MouseEventArgs)null);
        }
        else
        {
            if (this.lastMouseButton == MouseButtons.Left)
            {
                if (this.playState == MediaPlayer.PlayState.Playing)
                {
                    this.ExecuteCommand(3);
                    this.playControl1.SetPlaying(false);
                }
                else if (this.playState == MediaPlayer.PlayState.Paused)
                {
                    this.ExecuteCommand(5);
                    this.playControl1.SetPlaying(true);
                }
            }
        }
        // Re-arms the detector so the next press starts a fresh window.
        this.clickReady = true;
        this.doubleClickPending = false;
        this.clickElapsed = 0;
    }

    private void ResetPlaybackState()
    {
        this.playState = MediaPlayer.PlayState.Stopped;
        this.vlcWindowTimer.Stop();
        this.mouseMoveTimer.Stop();
        this.controlsHideTimer.Stop();
        this.progressTimer.Stop();
        this.isPlaying = false;
        this.playControl1.SetButtonsEnabled(false);
        this.playControl1.SetPlaying(false);
        this.lab_Time.Text = "00:00:00";
        this.lab_Length.Text = "00:00:00";
        // Returns the seek bar and time labels to zero so a stopped player shows no stale
        // position.
        this.progressBar1.SetValue(0);
    }

    private void vlcWindowTimer_Tick(object sender, EventArgs e)
    {
        var list = this.vlcPlayer.FindVlcWindows(this.hwnd__Screen.Handle);
        // Keeps polling every 3 seconds until exactly two windows are found under the screen
        // handle; any other count leaves the timer running.
        if (list.Count != 2)
            return;
        this.vlcWindowTimer.Stop();
        this.vlcPlayer.DisableWindow(list[0]);
        this.vlcPlayer.DisableWindow(list[1]);
    }

    public void SetFullScreen(bool fullScreen)
    {
        if (!this.isPlaying)
            return;
        // Stored before branching, so ToggleFullScreen and the menu read the new mode.
        this.isFullScreen = fullScreen;
        if (this.isFullScreen)
        {
            Form form = new Form();
            form.ControlBox = false;
            form.ShowInTaskbar = false;
            form.FormBorderStyle = FormBorderStyle.None;
            form.WindowState = FormWindowState.Maximized;
            form.BackColor = Color.Black;
            this.originalParent = this.Parent;
            // Reparents the whole control into a new borderless, maximized black form.
            this.Parent = (Control)form;
            // The screen grows by the control bar height to fill the space of the hidden panel;
            // the exit branch subtracts the same amount.
            this.hwnd__Screen.Height += this.playControl1.Height;
            this.panel1.Visible = false;
            form.Show();
            this.lastMousePosition = MousePosition;
            this.mouseMoveTimer.Start();
            this.progressTimer.Start();
            this.全屏ToolStripMenuItem.Text = "退出全屏";
            // Tag 7 makes the next 全屏 menu click leave full screen.
            this.全屏ToolStripMenuItem.Tag = (object)7;
            this.playControl1.SetFullscreen(true);
            this.HideCursorAfter(3);
        }
        else
        {
            Control parent = this.Parent;
            // The control is moved back before the temporary form is disposed; disposing a Form
            // also disposes its child controls.
            this.originalParent.Controls.Add((Control)this);
            this.BringToFront();
            this.hwnd__Screen.Height -= this.playControl1.Height;
            parent.Dispose();
            this.button1.Visible = false;
            this.panel1.Visible = true;
            this.playControl1.SetFullscreen(false);
            this.全屏ToolStripMenuItem.Text = "全屏";
            this.全屏ToolStripMenuItem.Tag = (object)6;
            this.mouseMoveTimer.Stop();
            this.controlsHideTimer.Stop();
            NativeMethods.ShowCursor(true);
        }
    }

    private void ToggleFullScreen(object sender, MouseEventArgs e)
    {
        if (!this.isPlaying)
            return;
        this.SetFullScreen(!this.isFullScreen);
    }

    public void BrowseForMedia()
    {
        OpenFileDialog openFileDialog = new OpenFileDialog();
        openFileDialog.Filter = "Common media formats|*.avi;*.wmv;*.wmp;*.wm;*.asf;*.rm;*.ram;*.rmvb;*.ra;*.mpg;*.mpeg;*.mpe;*.m1v;*.m2v;*.mpv2;*.mp2v;*.dat;*.mp4;*.m4v;*.m4p;*.vob;*.ac3;*.dts;*.mov;*.qt;*.mr;*.3gp;*.3gpp;*.3g2;*.3gp2;*.swf;*.ogg;*.wma;*.wav;*.mid;*.midi;*.mpa;*.mp2;*.mp3;*.m1a;*.m2a;*.m4a;*.aac;*.mkv;*.ogm;*.m4b;*.tp;*.ts;*.tpr;*.pva;*.pss;*.wv;*.m2ts;*.evo;*.rpm;*.realpix;*.rt;*.smi;*.smil;*.scm;*.aif;*.aiff;*.aifc;*.amr;*.amv;*.au;*.acc;*.dsa;*.dsm;*.dsv;*.dss;*.pmp;*.smk;*.flic|Windows Media Video(*.avi;*wmv;*wmp;*wm;*asf)|*.avi;*.wmv;*.wmp;*.wm;*.asf|Windows Media Audio(*.wma;*wav;*aif;*aifc;*aiff;*mid;*midi;*rmi)|*.wma;*.wav;*.aif;*.aifc;*.aiff;*.mid;*.midi;*.rmi|Real(*.rm;*ram;*rmvb;*rpm;*ra;*rt;*rp;*smi;*smil;*.scm)|*.rm;*.ram;*.rmvb;*.rpm;*.ra;*.rt;*.rp;*.smi;*.smil;*.scm|MPEG Video(*.mpg;*mpeg;*mpe;*m1v;*m2v;*mpv2;*mp2v;*dat;*mp4;*m4v;*m4p;*m4b;*ts;*tp;*tpr;*pva;*pss;*.wv;)|*.mpg;*.mpeg;*.mpe;*.m1v;*.m2v;*.mpv2;*.mp2v;*.dat;*.mp4;*.m4v;*.m4p;*.m4b;*.ts;*.tp;*.tpr;*.pva;*.pss;*.wv;|MPEG Audio(*.mpa;*mp2;*m1a;*m2a;*m4a;*aac;*.m2ts;*.evo)|*.mpa;*.mp2;*.m1a;*.m2a;*.m4a;*.aac;*.m2ts;*.evo|DVD(*.vob;*ifo;*ac3;*dts)|*.vob;*.ifo;*.ac3;*.dts|MP3(*.mp3)|*.mp3|CD Tracks(*.cda)|*.cda|Quicktime(*.mov;*qt;*mr;*3gp;*3gpp;*3g2;*3gp2)|*.mov;*.qt;*.mr;*.3gp;*.3gpp;*.3g2;*.3gp2|Flash Files(*.flv;*swf;*.f4v)|*.flv;*.swf;*.f4v|Playlist(*.smpl;*.asx;*m3u;*pls;*wvx;*wax;*wmx;*mpcpl)|*.smpl;*.asx;*.m3u;*.pls;*.wvx;*.wax;*.wmx;*.mpcpl|Others(*.ivf;*au;*snd;*ogm;*ogg;*fli;*flc;*flic;*d2v;*mkv;*pmp;*mka;*smk;*bik;*ratdvd;*roq;*drc;*dsm;*dsv;*dsa;*dss;*mpc;*divx;*vp6;*.ape;*.flac;*.tta;*.csf)|*.ivf;*.au;*.snd;*.ogm;*.ogg;*.fli;*.flc;*.flic;*.d2v;*.mkv;*.pmp;*.mka;*.smk;*.bik;*.ratdvd;*.roq;*.drc;*.dsm;*.dsv;*.dsa;*.dss;*.mpc;*.divx;*.vp6;*.ape;*.amr;*.flac;*.tta;*.csf|All Files(*.*)|*.*";
        if (openFileDialog.ShowDialog() != DialogResult.OK)
            return;
        // The chosen path is turned into a file URI before OpenMedia passes it to the player.
        this.OpenMedia("file:///" + openFileDialog.FileName);
    }

    private void mouseMoveTimer_Tick(object sender, EventArgs e)
    {
        Point mousePosition = MousePosition;
        // Ignores moves of 10 pixels or less on both axes; a move of (5, 12) passes because Y
        // changed by 12.
        if (this.lastMouseButton == MouseButtons.Right || mousePosition.X - this.lastMousePosition.X <= 10 && mousePosition.X - this.lastMousePosition.X >= -10 && (mousePosition.Y - this.lastMousePosition.Y <= 10 && mousePosition.Y - this.lastMousePosition.Y >= -10))
            return;
        this.mouseMoveTimer.Stop();
        NativeMethods.ShowCursor(true);
        this.panel1.Visible = true;
        this.button1.Visible = true;
        this.controlsHideTimer.Start();
    }

    private void controlsHideTimer_Tick(object sender, EventArgs e)
    {
        // Keeps the controls shown while MousePosition.Y is at or below panel1.Top, and checks
        // again on the next 3-second tick.
        if (MousePosition.Y >= this.panel1.Top)
            return;
        this.controlsHideTimer.Stop();
        this.panel1.Visible = false;
        this.button1.Visible = false;
        this.lastMousePosition = MousePosition;
        // Re-arms movement detection from the current position so the controls can reappear.
        this.mouseMoveTimer.Start();
        // After a right click the cursor stays visible, since the context menu is in use.
        if (this.lastMouseButton == MouseButtons.Right)
            return;
        this.HideCursorAfter(3);
    }

    private void HideCursorAfter(int seconds)
    {
        // A one-shot timer, so the window keeps painting and taking input while it waits.
        Timer timer = new Timer();
        timer.Interval = seconds * 1000;
        timer.Tick += (sender, e) =>
        {
            // Disposing on the first tick stops the timer, so the cursor is hidden only once.
            timer.Dispose();
            NativeMethods.ShowCursor(false);
        };
        timer.Start();
    }

    private void progressTimer_Tick(object sender, EventArgs e)
    {
        this.playerState = this.vlcPlayer.GetState();
        switch (this.playerState)
        {
            // State 6 tears the player down just as the stop command does.
            case 6:
                this.StopMedia();
                break;
            case 3:
                int currentTime = (int)this.vlcPlayer.GetTimeSeconds();
                // When the player reports time 0, position falls back to GetTrackCount() / 25; a
                // count of 250 gives 10 seconds.
                if (currentTime == 0)
                    currentTime = this.vlcPlayer.GetTrackCount() / 25;
                this.ShowTime(currentTime, this.lab_Time);
                int length = (int)this.vlcPlayer.GetLengthSeconds();
                this.ShowTime(length, this.lab_Length);
                this.progressBar1.SetMinimum(0);
                // The seek bar range is reset on every tick to 0..length in seconds, so slider
                // values are seconds.
                this.progressBar1.SetMaximum(length);
                this.progressBar1.SetValue(currentTime);
                break;
        }
    }

    private void ShowTime(int seconds, Label label)
    {
        // 3725 seconds gives hours 1, minutes 125 / 60 = 2 and seconds 5, shown as "01:02:05".
        int hours = seconds / 3600;
        int minutes = seconds % 3600 / 60;
        int secs = seconds % 60;
        label.Text = string.Format("{0:d2}:{1:d2}:{2:d2}", (object)hours, (object)minutes, (object)secs);
    }

    private void playControl1_ButtonClick(object sender, MediaControlBar.ButtonClickEventArgs e)
    {
        this.ExecuteCommand(e.GetButtonIndex());
    }

    private void hwnd__Screen_MouseDown(object sender, MouseEventArgs e)
    {
        this.lastMouseButton = e.Button;
        // The first press starts the decision timer; a further press before it fires only marks a
        // double click.
        if (this.clickReady)
        {
            this.clickReady = false;
            this.clickTimer.Start();
        }
        else
            this.doubleClickPending = true;
    }

    private void 关闭ToolStripMenuItem_Click(object sender, EventArgs e)
    {
        ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
        // Shared by every menu item: the Tag holds the command number, a string from the designer
        // or an int set at runtime, and ToString covers both.
        this.ExecuteCommand(int.Parse(toolStripMenuItem.Tag.ToString()));
        // Opening the menu recorded a right click; clearing it lets the full-screen timers show
        // and hide controls again.
        this.lastMouseButton = MouseButtons.None;
    }

    private void ExecuteCommand(int command)
    {
        // Command numbers come from the menu Tags and from the control bar's button index; unknown
        // numbers do nothing.
        switch (command)
        {
            case 0:
                this.BrowseForMedia();
                break;
            case 1:
                this.StopMedia();
                break;
            case 2:
                this.vlcPlayer.SeekBackward();
                break;
            // Commands 3 and 5 swap the 播放 item's text and Tag, so the one menu item alternates
            // between pause and resume.
            case 3:
                this.PauseMedia();
                this.播放ToolStripMenuItem.Text = "播放";
                this.播放ToolStripMenuItem.Tag = (object)5;
                break;
            case 4:
                this.vlcPlayer.SeekForward();
                break;
            case 5:
                this.ResumeMedia();
                this.播放ToolStripMenuItem.Text = "暂停";
                this.播放ToolStripMenuItem.Tag = (object)3;
                break;
            case 6:
                this.SetFullScreen(true);
                break;
            case 7:
                this.SetFullScreen(false);
                break;
            case 8:
                // Mute toggles from the menu item's checked state, which SetMute keeps equal to
                // checkBox1.
                this.SetMute(!this.静音ToolStripMenuItem.Checked);
                break;
            case 9:
                // Stop already leaves full screen, so the SetFullScreen(false) that follows
                // returns early once isPlaying is false.
                if (this.isPlaying)
                    this.StopMedia();
                this.SetFullScreen(false);
                break;
            case 10:
                // The dialog gets this player through its mediaPlayer field and is shown modally.
                new OpenUrlForm()
                {
                    mediaPlayer = this
                }.ShowDialog();
                break;
        }
    }

    private void button1_Click(object sender, EventArgs e)
    {
        this.StopMedia();
    }

    private void progressBar2_Scroll(object sender, ScrollEventArgs e)
    {
        // The slider can move at any time, but it reaches the player only in state 3; OpenMedia
        // applies the slider value when playback starts.
        if (this.playerState != 3)
            return;
        this.vlcPlayer.SetVolume(this.progressBar2.GetValue());
    }

    private void checkBox1_CheckedChanged(object sender, EventArgs e)
    {
        this.SetMute(this.checkBox1.Checked);
    }

    private void SetMute(bool mute)
    {
        // Updates the player, the menu item and checkBox1 together. Setting checkBox1.Checked
        // raises CheckedChanged, which calls SetMute again, and the early return on an already
        // matching box ends that second call.
        if (mute)
        {
            if (this.playerState == 3)
                this.vlcPlayer.SetVolume(0);
            if (!this.静音ToolStripMenuItem.Checked)
                this.静音ToolStripMenuItem.Checked = true;
            if (this.checkBox1.Checked) return;
            this.checkBox1.Checked = true;
        }
        else
        {
            if (this.playerState == 3)
                this.vlcPlayer.SetVolume(this.progressBar2.GetValue());
            if (this.静音ToolStripMenuItem.Checked)
                this.静音ToolStripMenuItem.Checked = false;
            if (!this.checkBox1.Checked) return;
            this.checkBox1.Checked = false;
        }
    }

    private void progressBar1_Scroll(object sender, ScrollEventArgs e)
    {
        if (!this.isPlaying)
            return;
        // Pausing the progress timer during the seek keeps a tick from moving the slider back to
        // the old position.
        this.progressTimer.Stop();
        this.ShowTime(e.NewValue, this.lab_Time);
        this.vlcPlayer.SetTime(this.progressBar1.GetValue());
        this.progressTimer.Start();
    }

    private void MediaPlayer_DragEnter(object sender, DragEventArgs e)
    {
        // The effect chosen here tells the drop handler whether to read a file list or plain text.
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
            e.Effect = DragDropEffects.All;
        else
            e.Effect = DragDropEffects.Copy;
    }

    private void MediaPlayer_DragDrop(object sender, DragEventArgs e)
    {
        string supportedExtensions = "*.avi;*.wmv;*.wmp;*.wm;*.asf;*.rm;*.ram;*.rmvb;*.ra;*.mpg;*.mpeg;*.mpe;*.m1v;*.m2v;*.mpv2;*.mp2v;*.dat;*.mp4;*.m4v;*.m4p;*.vob;*.ac3;*.dts;*.mov;*.qt;*.mr;*.3gp;*.3gpp;*.3g2;*.3gp2;*.swf;*.ogg;*.wma;*.wav;*.mid;*.midi;*.mpa;*.mp2;*.mp3;*.m1a;*.m2a;*.m4a;*.aac;*.mkv;*.ogm;*.m4b;*.tp;*.ts;*.tpr;*.pva;*.pss;*.wv;*.m2ts;*.evo;*.rpm;*.realpix;*.rt;*.smi;*.smil;*.scm;*.aif;*.aiff;*.aifc;*.amr;*.amv;*.au;*.acc;*.dsa;*.dsm;*.dsv;*.dss;*.pmp;*.smk;*.flic";
        // Only the first dropped file is used; text drops are taken as a path.
        string droppedPath = e.Effect == DragDropEffects.All ? ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString() : e.Data.GetData(DataFormats.Text).ToString();
        // Every entry starts with '*', so a real match is at index 1 or later; a missing extension
        // returns -1 and an empty one returns 0, so both are rejected.
        if (supportedExtensions.IndexOf(Path.GetExtension(droppedPath).ToLower()) <= 0)
            return;
        this.OpenMedia("file:///" + droppedPath);
    }

    protected override void Dispose(bool disposing)
    {
        // components owns the timers and context menu created with it in InitializeComponent.
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds and lays out the child controls. All nine menu items share one click handler and
    /// carry command numbers in their Tag. Four timers start enabled with intervals of 3000, 500,
    /// 3000 and 1000 ms. The volume slider starts at 70.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.vlcWindowTimer = new System.Windows.Forms.Timer(this.components);
        this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.打开ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
        this.播放ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.停止ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
        this.全屏ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.静音ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.关闭ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.mouseMoveTimer = new System.Windows.Forms.Timer(this.components);
        this.panel1 = new System.Windows.Forms.Panel();
        this.checkBox1 = new System.Windows.Forms.CheckBox();
        this.lab_Status = new System.Windows.Forms.Label();
        this.playControl1 = new MediaControlBar();
        this.lab_Length = new System.Windows.Forms.Label();
        this.lab_Time = new System.Windows.Forms.Label();
        this.progressBar2 = new SliderControl();
        this.progressBar1 = new SliderControl();
        this.controlsHideTimer = new System.Windows.Forms.Timer(this.components);
        this.progressTimer = new System.Windows.Forms.Timer(this.components);
        this.button1 = new System.Windows.Forms.Button();
        this.hwnd__Screen = new System.Windows.Forms.PictureBox();
        this.contextMenuStrip1.SuspendLayout();
        this.panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.hwnd__Screen)).BeginInit();
        this.SuspendLayout();
        // vlcWindowTimer
        this.vlcWindowTimer.Enabled = true;
        this.vlcWindowTimer.Interval = 3000;
        this.vlcWindowTimer.Tick += new System.EventHandler(this.vlcWindowTimer_Tick);
        // contextMenuStrip1
        this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.打开ToolStripMenuItem,
        this.toolStripMenuItem3,
        this.播放ToolStripMenuItem,
        this.停止ToolStripMenuItem,
        this.toolStripMenuItem1,
        this.toolStripMenuItem2,
        this.全屏ToolStripMenuItem,
        this.静音ToolStripMenuItem,
        this.关闭ToolStripMenuItem});
        this.contextMenuStrip1.Name = "contextMenuStrip1";
        this.contextMenuStrip1.Size = new System.Drawing.Size(148, 202);
        // 打开ToolStripMenuItem
        this.打开ToolStripMenuItem.Name = "打开ToolStripMenuItem";
        this.打开ToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
        this.打开ToolStripMenuItem.Tag = "0";
        this.打开ToolStripMenuItem.Text = "打开";
        this.打开ToolStripMenuItem.Click += new System.EventHandler(this.关闭ToolStripMenuItem_Click);
        // toolStripMenuItem3
        this.toolStripMenuItem3.Name = "toolStripMenuItem3";
        this.toolStripMenuItem3.Size = new System.Drawing.Size(147, 22);
        this.toolStripMenuItem3.Tag = "10";
        this.toolStripMenuItem3.Text = "打开网络URL";
        this.toolStripMenuItem3.Click += new System.EventHandler(this.关闭ToolStripMenuItem_Click);
        // 播放ToolStripMenuItem
        this.播放ToolStripMenuItem.Name = "播放ToolStripMenuItem";
        this.播放ToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
        this.播放ToolStripMenuItem.Tag = "3";
        this.播放ToolStripMenuItem.Text = "播放";
        this.播放ToolStripMenuItem.Click += new System.EventHandler(this.关闭ToolStripMenuItem_Click);
        // 停止ToolStripMenuItem
        this.停止ToolStripMenuItem.Name = "停止ToolStripMenuItem";
        this.停止ToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
        this.停止ToolStripMenuItem.Tag = "1";
        this.停止ToolStripMenuItem.Text = "停止";
        this.停止ToolStripMenuItem.Click += new System.EventHandler(this.关闭ToolStripMenuItem_Click);
        // toolStripMenuItem1
        this.toolStripMenuItem1.Name = "toolStripMenuItem1";
        this.toolStripMenuItem1.Size = new System.Drawing.Size(147, 22);
        this.toolStripMenuItem1.Tag = "2";
        this.toolStripMenuItem1.Text = "快退";
        this.toolStripMenuItem1.Click += new System.EventHandler(this.关闭ToolStripMenuItem_Click);
        // toolStripMenuItem2
        this.toolStripMenuItem2.Name = "toolStripMenuItem2";
        this.toolStripMenuItem2.Size = new System.Drawing.Size(147, 22);
        this.toolStripMenuItem2.Tag = "4";
        this.toolStripMenuItem2.Text = "快进";
        this.toolStripMenuItem2.Click += new System.EventHandler(this.关闭ToolStripMenuItem_Click);
        // 全屏ToolStripMenuItem
        this.全屏ToolStripMenuItem.Name = "全屏ToolStripMenuItem";
        this.全屏ToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
        this.全屏ToolStripMenuItem.Tag = "6";
        this.全屏ToolStripMenuItem.Text = "全屏";
        this.全屏ToolStripMenuItem.Click += new System.EventHandler(this.关闭ToolStripMenuItem_Click);
        // 静音ToolStripMenuItem
        this.静音ToolStripMenuItem.Name = "静音ToolStripMenuItem";
        this.静音ToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
        this.静音ToolStripMenuItem.Tag = "8";
        this.静音ToolStripMenuItem.Text = "静音";
        this.静音ToolStripMenuItem.Click += new System.EventHandler(this.关闭ToolStripMenuItem_Click);
        // 关闭ToolStripMenuItem
        this.关闭ToolStripMenuItem.Name = "关闭ToolStripMenuItem";
        this.关闭ToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
        this.关闭ToolStripMenuItem.Tag = "9";
        this.关闭ToolStripMenuItem.Text = "关闭";
        this.关闭ToolStripMenuItem.Click += new System.EventHandler(this.关闭ToolStripMenuItem_Click);
        // mouseMoveTimer
        this.mouseMoveTimer.Enabled = true;
        this.mouseMoveTimer.Interval = 500;
        this.mouseMoveTimer.Tick += new System.EventHandler(this.mouseMoveTimer_Tick);
        // panel1
        this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.panel1.BackColor = System.Drawing.Color.DimGray;
        this.panel1.Controls.Add(this.checkBox1);
        this.panel1.Controls.Add(this.lab_Status);
        this.panel1.Controls.Add(this.playControl1);
        this.panel1.Controls.Add(this.lab_Length);
        this.panel1.Controls.Add(this.lab_Time);
        this.panel1.Controls.Add(this.progressBar2);
        this.panel1.Controls.Add(this.progressBar1);
        this.panel1.Location = new System.Drawing.Point(0, 326);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(637, 80);
        this.panel1.TabIndex = 1;
        // checkBox1
        this.checkBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.checkBox1.AutoSize = true;
        this.checkBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.checkBox1.ForeColor = System.Drawing.Color.White;
        this.checkBox1.Location = new System.Drawing.Point(418, 45);
        this.checkBox1.Name = "checkBox1";
        this.checkBox1.Size = new System.Drawing.Size(45, 16);
        this.checkBox1.TabIndex = 5;
        this.checkBox1.Text = "静音";
        this.checkBox1.UseVisualStyleBackColor = true;
        this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
        // lab_Status
        this.lab_Status.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.lab_Status.AutoSize = true;
        this.lab_Status.BackColor = System.Drawing.Color.Transparent;
        this.lab_Status.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.lab_Status.ForeColor = System.Drawing.Color.White;
        this.lab_Status.Location = new System.Drawing.Point(115, 2);
        this.lab_Status.Name = "lab_Status";
        this.lab_Status.Size = new System.Drawing.Size(0, 12);
        this.lab_Status.TabIndex = 4;
        // playControl1
        this.playControl1.SetOpacity(byte.MaxValue);
        this.playControl1.BackColor = System.Drawing.Color.Transparent;
        this.playControl1.SetIconColor(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255))))));
        this.playControl1.SetBaseColor(System.Drawing.Color.Transparent);
        this.playControl1.SetGradientEndColor(System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(139))))));
        this.playControl1.SetGradientStartColor(System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(173)))), ((int)(((byte)(216)))), ((int)(((byte)(230))))));
        this.playControl1.SetFullscreen(false);
        this.playControl1.SetPlaying(false);
        this.playControl1.SetButtonsEnabled(false);
        this.playControl1.Location = new System.Drawing.Point(108, 33);
        this.playControl1.Name = "playControl1";
        this.playControl1.Size = new System.Drawing.Size(268, 41);
        this.playControl1.TabIndex = 4;
        this.playControl1.Text = "playControl1";
        this.playControl1.AddButtonClick(new MediaControlBar.ButtonClickHandler(this.playControl1_ButtonClick));
        // lab_Length
        this.lab_Length.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.lab_Length.AutoSize = true;
        this.lab_Length.BackColor = System.Drawing.Color.Transparent;
        this.lab_Length.ForeColor = System.Drawing.Color.White;
        this.lab_Length.Location = new System.Drawing.Point(572, 13);
        this.lab_Length.Name = "lab_Length";
        this.lab_Length.Size = new System.Drawing.Size(53, 12);
        this.lab_Length.TabIndex = 2;
        this.lab_Length.Text = "00:00:00";
        // lab_Time
        this.lab_Time.AutoSize = true;
        this.lab_Time.BackColor = System.Drawing.Color.Transparent;
        this.lab_Time.ForeColor = System.Drawing.Color.White;
        this.lab_Time.Location = new System.Drawing.Point(16, 12);
        this.lab_Time.Name = "lab_Time";
        this.lab_Time.Size = new System.Drawing.Size(53, 12);
        this.lab_Time.TabIndex = 2;
        this.lab_Time.Text = "00:00:00";
        // progressBar2
        this.progressBar2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.progressBar2.BackColor = System.Drawing.Color.Transparent;
        this.progressBar2.SetBarInnerColor(System.Drawing.Color.White);
        this.progressBar2.SetBarOuterColor(System.Drawing.Color.Transparent);
        this.progressBar2.SetBarPenColor(System.Drawing.Color.Transparent);
        this.progressBar2.SetBorderRoundRectSize(new System.Drawing.Size(10, 10));
        this.progressBar2.SetElapsedInnerColor(System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255))))));
        this.progressBar2.SetElapsedOuterColor(System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192))))));
        this.progressBar2.SetLargeChange(((uint)(5)));
        this.progressBar2.Location = new System.Drawing.Point(472, 48);
        this.progressBar2.Name = "progressBar2";
        this.progressBar2.Size = new System.Drawing.Size(93, 10);
        this.progressBar2.SetSmallChange(((uint)(1)));
        this.progressBar2.TabIndex = 1;
        this.progressBar2.Text = "progressBar1";
        this.progressBar2.SetThumbInnerColor(System.Drawing.Color.Gray);
        this.progressBar2.SetThumbPenColor(System.Drawing.Color.WhiteSmoke);
        this.progressBar2.SetThumbRoundRectSize(new System.Drawing.Size(8, 8));
        this.progressBar2.SetValue(70);
        this.progressBar2.AddScroll(new System.Windows.Forms.ScrollEventHandler(this.progressBar2_Scroll));
        // progressBar1
        this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.progressBar1.BackColor = System.Drawing.Color.Transparent;
        this.progressBar1.SetBarInnerColor(System.Drawing.Color.Silver);
        this.progressBar1.SetBarPenColor(System.Drawing.Color.Transparent);
        this.progressBar1.SetBorderRoundRectSize(new System.Drawing.Size(10, 10));
        this.progressBar1.SetElapsedInnerColor(System.Drawing.Color.White);
        this.progressBar1.SetElapsedOuterColor(System.Drawing.Color.Cyan);
        this.progressBar1.SetLargeChange(((uint)(5)));
        this.progressBar1.Location = new System.Drawing.Point(85, 15);
        this.progressBar1.Name = "progressBar1";
        this.progressBar1.Size = new System.Drawing.Size(460, 10);
        this.progressBar1.SetSmallChange(((uint)(1)));
        this.progressBar1.TabIndex = 1;
        this.progressBar1.Text = "progressBar1";
        this.progressBar1.SetThumbRoundRectSize(new System.Drawing.Size(8, 8));
        this.progressBar1.SetValue(0);
        this.progressBar1.AddScroll(new System.Windows.Forms.ScrollEventHandler(this.progressBar1_Scroll));
        // controlsHideTimer
        this.controlsHideTimer.Enabled = true;
        this.controlsHideTimer.Interval = 3000;
        this.controlsHideTimer.Tick += new System.EventHandler(this.controlsHideTimer_Tick);
        // progressTimer
        this.progressTimer.Enabled = true;
        this.progressTimer.Interval = 1000;
        this.progressTimer.Tick += new System.EventHandler(this.progressTimer_Tick);
        // button1
        this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.button1.BackColor = System.Drawing.Color.White;
        this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.button1.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        this.button1.ForeColor = System.Drawing.Color.Red;
        this.button1.Location = new System.Drawing.Point(595, 3);
        this.button1.Name = "button1";
        this.button1.Size = new System.Drawing.Size(39, 33);
        this.button1.TabIndex = 2;
        this.button1.Text = "×";
        this.button1.UseVisualStyleBackColor = false;
        this.button1.Visible = false;
        this.button1.Click += new System.EventHandler(this.button1_Click);
        // hwnd__Screen
        this.hwnd__Screen.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.hwnd__Screen.BackColor = System.Drawing.Color.Black;
        this.hwnd__Screen.Image = global::ZalvaVo.Properties.Resources.tsplayer;
        this.hwnd__Screen.Location = new System.Drawing.Point(0, 0);
        this.hwnd__Screen.Name = "hwnd__Screen";
        this.hwnd__Screen.Size = new System.Drawing.Size(637, 326);
        this.hwnd__Screen.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        this.hwnd__Screen.TabIndex = 3;
        this.hwnd__Screen.TabStop = false;
        this.hwnd__Screen.MouseDown += new System.Windows.Forms.MouseEventHandler(this.hwnd__Screen_MouseDown);
        // MediaPlayer
        this.AllowDrop = true;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.Black;
        this.ContextMenuStrip = this.contextMenuStrip1;
        this.Controls.Add(this.button1);
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.hwnd__Screen);
        this.Name = "MediaPlayer";
        this.Size = new System.Drawing.Size(637, 406);
        this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MediaPlayer_DragDrop);
        this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MediaPlayer_DragEnter);
        this.contextMenuStrip1.ResumeLayout(false);
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.hwnd__Screen)).EndInit();
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Carries two integers for PlaybackHandler subscribers.
    /// </summary>
    public class ValueEventArgs : EventArgs
    {
        private int first;
        private int second;

        public ValueEventArgs(int first, int second)
        {
            this.first = first;
            this.second = second;
        }

        [SpecialName]
        public int GetFirst()
        {
            return this.first;
        }

        [SpecialName]
        public int GetSecond()
        {
            return this.second;
        }
    }

    /// <summary>
    /// Values run from 0 to 7 in declaration order; playState uses only Playing, Paused and
    /// Stopped.
    /// </summary>
    private enum PlayState
    {
        Idle,
        Opening,
        Buffering,
        Playing,
        Paused,
        Stopped,
        Ready,
        Error,
    }

    /// <summary>
    /// Signature of the handlers added and removed through AddPlaybackHandler and
    /// RemovePlaybackHandler.
    /// </summary>
    public delegate void PlaybackHandler(object sender, MediaPlayer.ValueEventArgs e);
}
