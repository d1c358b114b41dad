using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

public class ProgramTests
{
    [Fact]
    public void MainFormMenuSwitchesPagesAndCaptionMenuSetsTheTheme()
    {
        using (MainForm form = new MainForm(new string[0]))
        {
            form.Show();
            Assert.Equal(form.DisplayRectangle, TestSupport.Field<MediaPlayer>(form, "mediaPlayer").Bounds);
            MenuButton menu = TestSupport.Field<MenuButton>(form, "menuButton");
            // 复制 is the second of two 120 pixel cells.
            TestSupport.Call(menu, "OnMouseMove", TestSupport.Mouse(MouseButtons.None, 180, 25));
            TestSupport.Call(menu, "OnMouseDown", TestSupport.Mouse(MouseButtons.Left, 180, 25));
            TestSupport.Call(menu, "OnClick", EventArgs.Empty);
            Assert.True(TestSupport.Field<CopyPage>(form, "copyPage").Visible);
            Assert.False(TestSupport.Field<MediaPlayer>(form, "mediaPlayer").Visible);

            string[] items = form.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(item => item.Text).ToArray();
            Assert.Equal(new[] { "Default", "Blue", "Green", "Dark", "Gray", "批量下载" }, items);
            form.ContextMenuStrip.Items[2].PerformClick();
            Assert.Equal(ThemeStyle.Green, form.Theme);

            // A paint keeps a width that the cells do not divide, and draws nothing without items.
            menu.Width = 241;
            TestSupport.Paint(menu);
            Assert.Equal(241, menu.Width);
            menu.SetMenuItems(new MenuEntry[0]);
            TestSupport.Paint(menu);
        }
    }

    [Fact]
    public void DownloadTextReadsUtf8FromALocalServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string url = "http://127.0.0.1:" + port + "/";
        using (HttpListener listener = new HttpListener())
        {
            listener.Prefixes.Add(url);
            listener.Start();
            Thread server = new Thread(() =>
            {
                HttpListenerContext context = listener.GetContext();
                byte[] body = Encoding.UTF8.GetBytes("课本目录 contents");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            server.Start();
            Assert.Equal("课本目录 contents", frmDownLoads.DownloadText(url, "UTF8"));
            server.Join();
        }
        Assert.Equal("", frmDownLoads.DownloadText("", "UTF8"));
    }

    private static byte[] Encrypt(CipherMode mode, byte[] key, byte[] iv, byte[] data)
    {
        using (RijndaelManaged aes = new RijndaelManaged { Mode = mode, Key = key, IV = iv })
            return aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
    }

    [Fact]
    public void AesHelpersReadWhatTheirKeysAndIvsEncrypt()
    {
        byte[] data = Encoding.UTF8.GetBytes("a message longer than one AES block");
        byte[] key = Encoding.UTF8.GetBytes("0123456789abcdef");
        byte[] iv = Encoding.UTF8.GetBytes("fedcba9876543210");

        Assert.Equal(data, CryptoHelper.DecryptAesWithByteKey(CryptoHelper.EncryptAesWithByteKey(data, key), key));
        byte[] spaces = Encoding.UTF8.GetBytes("                ");
        Assert.Equal(data, CryptoHelper.DecryptAesWithTextKey(Encrypt(CipherMode.CBC, key, spaces, data), "0123456789abcdef"));
        Assert.Equal(data, CryptoHelper.DecryptAesWithTextKey(CryptoHelper.EncryptAesWithTextKey(data, "0123456789abcdef"), "0123456789abcdef"));
        // The byte-key pair uses the iv it is given.
        Assert.Equal(Encrypt(CipherMode.CBC, key, iv, data), CryptoHelper.EncryptAesWithByteKey(data, key, "fedcba9876543210"));
        Assert.Equal(data, CryptoHelper.DecryptAesWithByteKey(Encrypt(CipherMode.CBC, key, iv, data), key, "fedcba9876543210"));
        Assert.Equal(data, CryptoHelper.DecryptAesWithByteKeyAndIv(Encrypt(CipherMode.CBC, key, iv, data), key, iv));
        Assert.Equal(data, CryptoHelper.DecryptAesEcb(Encrypt(CipherMode.ECB, key, iv, data), key));
    }

    [Fact]
    public void RandomStringDrawsOnlyFromTheRequestedSets()
    {
        string digits = CryptoHelper.GenerateRandomString(200, "", true, false, false, false);
        Assert.Equal(200, digits.Length);
        Assert.True(digits.All(char.IsDigit));
        string custom = CryptoHelper.GenerateRandomString(200, "#", false, false, true, false);
        Assert.True(custom.All(c => c == '#' || (c >= 'A' && c <= 'Z')));
        Assert.Contains('#', custom);
    }

    [Fact]
    public void FileAssociationWritesTheOpenCommand()
    {
        const string extension = ".tshelpertest";
        new FileAssociationRegistrar(extension);
        try
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(extension))
            {
                Assert.Equal(extension, key.GetValue(""));
                Assert.Equal("video/*", key.GetValue("ContentType"));
                using (RegistryKey command = key.OpenSubKey("shell\\open\\command"))
                    Assert.Equal("\"" + AppDomain.CurrentDomain.BaseDirectory + "TS助手.exe\" \"%1\"", command.GetValue(""));
            }
        }
        finally
        {
            Registry.ClassesRoot.DeleteSubKeyTree(extension);
        }
    }
}
