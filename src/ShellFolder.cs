/*
 * Wraps a device folder interface and exposes its device list and three activated services as
 * wrapper objects, plus direct queries for id, state and capability. Each service getter activates
 * its interface on first read by passing that interface's GUID to Activate, then caches the
 * wrapper in a field for later reads. DeviceId and Capability query the folder on every read.
 * Failing HRESULTs from the folder become exceptions through Marshal.ThrowExceptionForHR.
 */
using System;
using System.Runtime.InteropServices;

public class ShellFolder
{
  /// <summary>
  /// Activate receives these GUIDs by ref, which needs an assignable variable; a static readonly
  /// field cannot be passed by ref outside the static constructor.
  /// </summary>
  private static Guid primaryServiceGuid = typeof (IPrimaryService).GUID;
  private static Guid statusServiceGuid = typeof (ICollectionSource).GUID;
  private static Guid volumeServiceGuid = typeof (IVolumeService).GUID;
  private IShellFolder folder;
  private DeviceListWrapper deviceList;
  private PrimaryServiceWrapper primaryService;
  private StatusServiceWrapper statusService;
  private VolumeServiceWrapper volumeService;

  private void LoadDeviceList()
  {
    IDeviceEnumerator enumerator;
    Marshal.ThrowExceptionForHR(this.folder.OpenDeviceList(EndpointRole.Default, out enumerator));
    this.deviceList = new DeviceListWrapper(enumerator);
  }

  private void LoadVolumeService()
  {
    object instance;
    Marshal.ThrowExceptionForHR(this.folder.Activate(ref ShellFolder.volumeServiceGuid, ActivationContext.All, IntPtr.Zero, out instance));
    // If the activated object lacks the interface, the as-cast yields null and the wrapper is
    // built around null instead of failing here.
    this.volumeService = new VolumeServiceWrapper(instance as IVolumeService);
  }

  private void LoadPrimaryService()
  {
    object instance;
    Marshal.ThrowExceptionForHR(this.folder.Activate(ref ShellFolder.primaryServiceGuid, ActivationContext.All, IntPtr.Zero, out instance));
    this.primaryService = new PrimaryServiceWrapper(instance as IPrimaryService);
  }

  private void LoadStatusService()
  {
    object instance;
    Marshal.ThrowExceptionForHR(this.folder.Activate(ref ShellFolder.statusServiceGuid, ActivationContext.All, IntPtr.Zero, out instance));
    this.statusService = new StatusServiceWrapper(instance as ICollectionSource);
  }

  public VolumeServiceWrapper VolumeService
  {
    get
    {
      if (this.volumeService == null)
        this.LoadVolumeService();
      return this.volumeService;
    }
  }

  public PrimaryServiceWrapper PrimaryService
  {
    get
    {
      if (this.primaryService == null)
        this.LoadPrimaryService();
      return this.primaryService;
    }
  }

  public StatusServiceWrapper StatusService
  {
    get
    {
      if (this.statusService == null)
        this.LoadStatusService();
      return this.statusService;
    }
  }

  public DeviceListWrapper DeviceList
  {
    get
    {
      if (this.deviceList == null)
        this.LoadDeviceList();
      return this.deviceList;
    }
  }

  public string DeviceName
  {
    get
    {
      if (this.deviceList == null)
        this.LoadDeviceList();
      // Loads the list on first use, just as DeviceList does. A device without the name entry
      // reports "Unknown", and a non-string stored value makes the cast throw
      // InvalidCastException.
      return this.deviceList.Contains(ServiceIdentifiers.NameKey) ? (string) this.deviceList.GetItem(ServiceIdentifiers.NameKey).GetValue() : "Unknown";
    }
  }

  public string DeviceId
  {
    get
    {
      string id;
      Marshal.ThrowExceptionForHR(this.folder.GetId(out id));
      return id;
    }
  }

  public ItemScope State
  {
    get
    {
      ItemScope state;
      // The state comes from a second interface on the same folder object, reached by an as-cast.
      IServiceStateProvider provider = this.folder as IServiceStateProvider;
      provider.GetState(out state);
      return state;
    }
  }

  public ItemSortOrder Capability
  {
    get
    {
      ItemSortOrder capability;
      Marshal.ThrowExceptionForHR(this.folder.GetCapability(out capability));
      return capability;
    }
  }

  /// <summary>
  /// Only code in the same assembly can create this wrapper, and every member relies on folder
  /// being non-null.
  /// </summary>
  internal ShellFolder(IShellFolder folder) => this.folder = folder;
}
