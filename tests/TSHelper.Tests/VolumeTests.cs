/*
 * Checks volume handling against the Core Audio endpoint: a MediaPlayer clamps percentages, and
 * the render endpoint from ShellItemFactory reports its name and channel count and raises volume
 * callbacks.
 */
using System.Windows.Forms;
using Xunit;

public class VolumeTests
{
    [Fact]
    public void SetVolumePercentClampsToTheEndpointRange()
    {
        using (MediaPlayer player = new MediaPlayer())
        {
            // -5 reads back as 0 and 150 as 100, while 40 inside the range is kept as given.
            player.SetVolumePercent(-5);
            Assert.Equal(0, player.GetVolumePercent());
            player.SetVolumePercent(150);
            Assert.Equal(100, player.GetVolumePercent());
            player.SetVolumePercent(40);
            Assert.Equal(40, player.GetVolumePercent());
        }
    }

    [Fact]
    public void VolumeNotificationCarriesMasterAndChannels()
    {
        StatusServiceWrapper volume = new ShellItemFactory().CreateFolderByScope(ItemScope.Render, FolderAccess.Multimedia).StatusService;
        VolumeChangeInfo received = null;
        // received is read straight after the set, so the callback must run before
        // SetMasterVolumeScalar returns.
        volume.AddVolumeChanged(info => received = info);
        volume.SetMasterVolumeScalar(0.25f);
        Assert.Equal(0.25f, received.GetMasterVolume());
        Assert.Equal(new float[] { 0.25f, 0.25f }, received.GetChannelVolumes());
        Assert.False(received.GetMuted());
    }

    [Fact]
    public void EndpointNameAndChannels()
    {
        ShellFolder endpoint = new ShellItemFactory().CreateFolderByScope(ItemScope.Render, FolderAccess.Multimedia);
        Assert.Equal("Stand-in speakers", endpoint.DeviceName);
        Assert.Equal(2, endpoint.StatusService.GetChannels().GetCount());
    }
}
