/*
 * Wraps a COM shell factory object. The constructor creates it once and refuses Windows major
 * versions below 6; each Create method calls one factory method and wraps the returned interface.
 */
using System;
using System.Runtime.InteropServices;

public class ShellItemFactory
{
	private IShellFactory shellFactory;

	public ShellItemFactory()
	{
		if (Environment.OSVersion.Version.Major < 6)
		{
			throw new NotSupportedException("This functionality is only supported on Windows Vista or newer.");
		}
		this.shellFactory = new ShellFactoryCoClass() as IShellFactory;
	}

	public ShellItem CreateItem(ItemScope scope, ItemSortOrder sortOrder)
	{
		IShellItem item;
		// A failing HRESULT throws here, before the wrapper is built, so no ShellItem is made from
		// a failed call.
		Marshal.ThrowExceptionForHR(this.shellFactory.imethod_0(scope, sortOrder, out item));
		return new ShellItem(item);
	}

	public ShellFolder CreateFolderByScope(ItemScope scope, FolderAccess access)
	{
		IShellFolder folder = null;
		Marshal.ThrowExceptionForHR(this.shellFactory.imethod_1(scope, access, out folder));
		return new ShellFolder(folder);
	}

	public ShellFolder CreateFolderByPath(string path)
	{
		IShellFolder folder = null;
		Marshal.ThrowExceptionForHR(this.shellFactory.imethod_2(path, out folder));
		return new ShellFolder(folder);
	}
}
