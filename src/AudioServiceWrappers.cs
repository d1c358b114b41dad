using System;
using System.Runtime.InteropServices;
using System.Threading;

public class ShellItem
{
  private IShellItem item;

  internal ShellItem(IShellItem item) => this.item = item;
}

public class PrimaryServiceWrapper
{
  private IPrimaryService service;

  internal PrimaryServiceWrapper(IPrimaryService service) => this.service = service;
}

public class VolumeServiceWrapper
{
  private IVolumeService service;

  internal VolumeServiceWrapper(IVolumeService service) => this.service = service;
}

/// <summary>
/// One channel of an endpoint volume.
/// </summary>
public class CollectionItem
{
  private ICollectionSource source;
  private int index;

  internal CollectionItem(ICollectionSource source, int index)
  {
    this.source = source;
    this.index = index;
  }
}

public class DeviceListWrapper
{
  private IDeviceEnumerator store;

  internal DeviceListWrapper(IDeviceEnumerator store) => this.store = store;

  public bool Contains(PropertyKey key)
  {
    int count;
    Marshal.ThrowExceptionForHR(this.store.GetCount(out count));
    for (int i = 0; i < count; i++)
    {
      PropertyKey stored;
      Marshal.ThrowExceptionForHR(this.store.GetAt(i, out stored));
      if (stored.Equals(key))
        return true;
    }
    return false;
  }

  public PropertyEntry GetItem(PropertyKey key)
  {
    PropertyVariant value;
    Marshal.ThrowExceptionForHR(this.store.GetValue(ref key, out value));
    return new PropertyEntry(key, value);
  }
}

public class VolumeChangeInfo
{
  private Guid eventContext;
  private bool muted;
  private float masterVolume;
  private float[] channelVolumes;

  public VolumeChangeInfo(Guid eventContext, bool muted, float masterVolume, float[] channelVolumes)
  {
    this.eventContext = eventContext;
    this.muted = muted;
    this.masterVolume = masterVolume;
    this.channelVolumes = channelVolumes;
  }

  public Guid GetEventContext() => this.eventContext;

  public bool GetMuted() => this.muted;

  public float GetMasterVolume() => this.masterVolume;

  public float[] GetChannelVolumes() => this.channelVolumes;
}

/// <summary>
/// The endpoint volume: master level, channels and the endpoint's volume notifications.
/// </summary>
public class StatusServiceWrapper
{
  private ICollectionSource source;
  private VolumeNotificationSink sink;
  private StatusServiceWrapper.VolumeChangedHandler volumeChanged;

  internal StatusServiceWrapper(ICollectionSource source)
  {
    this.source = source;
    this.sink = new VolumeNotificationSink(this);
    Marshal.ThrowExceptionForHR(this.source.imethod_0(this.sink));
  }

  public ComItemCollection GetChannels() => new ComItemCollection(this.source);

  public float GetMasterVolumeScalar()
  {
    float level;
    Marshal.ThrowExceptionForHR(this.source.imethod_6(out level));
    return level;
  }

  public void SetMasterVolumeScalar(float level)
  {
    Guid eventContext = Guid.Empty;
    Marshal.ThrowExceptionForHR(this.source.imethod_4(level, ref eventContext));
  }

  internal void OnVolumeNotification(VolumeChangeInfo info)
  {
    this.volumeChanged?.Invoke(info);
  }

  public void AddVolumeChanged(StatusServiceWrapper.VolumeChangedHandler handler)
  {
    StatusServiceWrapper.VolumeChangedHandler current;
    do
    {
      current = this.volumeChanged;
    }
    while (Interlocked.CompareExchange(ref this.volumeChanged, (StatusServiceWrapper.VolumeChangedHandler)Delegate.Combine(current, handler), current) != current);
  }

  public void RemoveVolumeChanged(StatusServiceWrapper.VolumeChangedHandler handler)
  {
    StatusServiceWrapper.VolumeChangedHandler current;
    do
    {
      current = this.volumeChanged;
    }
    while (Interlocked.CompareExchange(ref this.volumeChanged, (StatusServiceWrapper.VolumeChangedHandler)Delegate.Remove(current, handler), current) != current);
  }

  public delegate void VolumeChangedHandler(VolumeChangeInfo info);
}
