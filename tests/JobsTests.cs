/*
 * Runs the manager and its link_item jobs end to end against a local file host. The static
 * constructor starts that host on a free loopback port, makes it the default HTTP proxy, and moves
 * the working folder into a fresh temp directory. Each test builds a manager over one grid,
 * usually logs in, and queues items with parse_text. It then either runs each item directly and
 * polls for the end, or lets start_threads schedule them. The working folder, the proxy and the
 * saved files are shared by the whole process, so tests run one at a time and each starts without
 * config.xml or queue.xml.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using sb_manager;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the program does, through manager and link_item as Form1 joins them, against the
// file-host stand-in of stubs/ reached as the HTTP proxy.
public class JobsTests
{
    static readonly string dir = Path.Combine(Path.GetTempPath(), "sb_manager_tests_" + Guid.NewGuid().ToString("N"));
    static readonly string down = Path.Combine(dir, "down");

    static JobsTests()
    {
        Directory.CreateDirectory(down);
        Environment.CurrentDirectory = dir;      // manager keeps config.xml and queue.xml in the working folder
        // Binding to port 0 lets the OS choose a free port; it is read back and released so the
        // file host can listen on it.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        // Accounts are given as user:password:kind; the login test shows alice is free and bob is
        // premium.
        new filehost.FileHost(port, new[] { "alice:secret:free", "bob:pw:premium" }).Start();
        // Because every WebRequest without its own proxy goes to this port, URLs for
        // filehost.example reach the local host instead of being resolved.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    /// <summary>
    /// xUnit builds a new instance per test, so each test gets a fresh grid; seven columns cover
    /// indexes 0 to 6, and with no new-row line RowCount counts only printed items.
    /// </summary>
    readonly DataGridView grid = new DataGridView { AllowUserToAddRows = false, ColumnCount = 7 };

    public JobsTests()
    {
        // File.Delete does not throw for a missing file, so the first test starts cleanly too.
        File.Delete("config.xml");
        File.Delete("queue.xml");
    }

    manager new_manager(bool login)
    {
        manager m = new manager(grid);
        GC.SuppressFinalize(m);     // its finalizer would write config.xml and queue.xml here at any time
        // Set after construction so it overrides any down_path read from config.xml.
        m.param["down_path"] = down;
        if (login) Assert.True(m.log_in("alice", "secret"));
        return m;
    }

    static void wait_done(link_item li)
    {
        // Polls every 20 ms up to 1500 times, about 30 seconds; the status becomes the failure
        // message if state 4 never comes.
        for (int i = 0; i < 1500 && li.state != 4; ++i) Thread.Sleep(20);
        Assert.True(li.state == 4, li.status);
    }

    // Runs one item as the scheduler does, and waits for it to end.
    static link_item run(manager m, link_item li)
    {
        Assert.True(li.start(m.cookie, m.param["down_path"]));
        wait_done(li);
        return li;
    }

    static link_item queue(manager m, string url, bool updown)
    {
        // One line yields one new item at the end of link_col, which Last picks up.
        m.parse_text(new[] { url }, updown);
        return m.link_col.Last();
    }

    // Uploads the bytes as a file of that name; answers the finished item.
    link_item upload(manager m, string name, byte[] data)
    {
        // The file sits in the working folder, and its full path is what gets queued for upload.
        string f = Path.Combine(dir, name);
        File.WriteAllBytes(f, data);
        return run(m, queue(m, f, true));
    }

    static byte[] bytes(int n, int seed)
    {
        // A fixed seed gives the same bytes on every run, and different seeds keep the uploads
        // apart.
        byte[] b = new byte[n];
        new Random(seed).NextBytes(b);
        return b;
    }

    [Fact]
    public void LogIn_TellsFreeFromPremium_AndAWrongPasswordGetsNoCookie()
    {
        manager m = new_manager(false);
        Assert.True(m.log_in("alice", "secret"));
        Assert.False(m.premium);
        Assert.Contains("yab_logined=1", m.cookie);
        Assert.True(m.log_in("bob", "pw"));
        Assert.True(m.premium);
        Assert.False(m.log_in("alice", "wrong"));
        Assert.Equal("", m.cookie);

        string cook = "";      // a request with no cookies hands back those the answer sets
        HTTP_MAN.GetUrlContent("http://filehost.example/login.php", System.Text.Encoding.ASCII.GetBytes("user=bob&pass=pw"), ref cook, false);
        Assert.Contains("yab_user=bob", cook);
    }

    [Fact]
    public void Upload_GivesLinks_WhoseDownloadBringsBackTheSameBytes_UntilDeleted()
    {
        manager m = new_manager(true);
        byte[] data = bytes(20000, 1);
        link_item up = upload(m, "round.bin", data);
        Assert.Equal("COMPLETED", up.status);
        Assert.Contains("id=", up.del_link);
        File.WriteAllBytes(Path.Combine(dir, "round.bin"), data);     // the upload has let go of the file
        string link = up.down_link;

        // The download is saved under the uploaded name in the download folder.
        Assert.Equal("COMPLETED", run(m, queue(m, link, false)).status);
        Assert.Equal(data, File.ReadAllBytes(Path.Combine(down, "round.bin")));

        Assert.True(up.delete_file());
        Assert.Equal("DELETED", up.status);
        Assert.Equal("FAIL! File NOT Found", run(m, queue(m, link, false)).status);
        Assert.False(up.delete_file());       // its links are gone with the file
    }

    [Fact]
    public void Scheduler_StartsQueuedDownloads_NoMoreThanMaxDownAtOnce()
    {
        manager m = new_manager(true);
        link_item a = queue(m, upload(m, "a.bin", bytes(5000, 2)).down_link, false);
        link_item b = queue(m, upload(m, "b.bin", bytes(5000, 3)).down_link, false);
        // Set after queueing but before start_threads; the handler counts running downloads (state
        // 1, flag 0) at each Start, so a maximum of exactly 1 shows both ran but never together.
        m.param["max_down"] = "1";
        int most = 0;
        m.item_event_occur += (ev, li, ok) =>
        {
            if (ev == LINK_ITEM_EVENT.Start) most = Math.Max(most, m.link_col.Count(x => x.state == 1 && x.flag == 0));
        };
        m.start_threads();
        try { wait_done(a); wait_done(b); }
        finally { m.stop_threads(); }
        Assert.Equal(1, most);
        Assert.Equal("COMPLETED", a.status);
        Assert.Equal("COMPLETED", b.status);
        Assert.True(File.Exists(Path.Combine(down, "b.bin")));
    }

    [Fact]
    public void Download_ResumesAPartialFile_WithARangeRequest()
    {
        manager m = new_manager(true);
        byte[] data = bytes(30000, 4);
        string link = upload(m, "part.bin", data).down_link;
        string f = Path.Combine(down, "part.bin");
        File.WriteAllBytes(f, new byte[10000]);     // what a stopped download left, told apart by its zeros

        Assert.Equal("COMPLETED", run(m, queue(m, link, false)).status);
        // Of 30000 bytes, the first 10000 zeros stay and only the last 20000 come from the host,
        // so the request began at offset 10000 rather than rewriting the file.
        Assert.Equal(new byte[10000].Concat(data.Skip(10000)), File.ReadAllBytes(f));
    }

    [Fact]
    public void Download_Fails_ForAnUnknownFile_AndWithoutLogIn()
    {
        manager m = new_manager(true);
        Assert.Equal("FAIL! File NOT Found", run(m, queue(m, "http://filehost.example/download.php?id=999", false)).status);
        string cook = m.cookie;     // an error answer is no page
        Assert.Equal("", HTTP_MAN.GetUrlContent("http://filehost.example/missing.php", null, ref cook, true));
        // The item sits in m's list but runs with the fresh manager's empty cookie, which is what
        // fails the login check.
        link_item li = run(new_manager(false), queue(m, "http://filehost.example/download.php?id=1", false));
        Assert.Equal("FAIL(Login)", li.status);
        Assert.Equal(2, li.flag);       // on to the finished list
    }

    [Fact]
    public void Stop_EndsATransfer_AndRestartQueuesItAgainInItsOwnDirection()
    {
        manager m = new_manager(true);
        string f = Path.Combine(dir, "big.bin");
        // 8 << 20 is 8 MiB, large enough that the upload is still running when it is stopped right
        // after starting.
        File.WriteAllBytes(f, bytes(8 << 20, 5));
        link_item li = queue(m, f, true);
        Assert.True(li.start(m.cookie, down));
        Assert.False(li.restart());      // not while running
        Assert.True(li.stop());
        Assert.Equal("STOPPED", li.status);
        Assert.Equal(3, li.state);

        Assert.True(li.restart());
        Assert.Equal("waiting...", li.status);
        Assert.Equal(0, li.state);
        // Flag 1 puts it back in the upload list; downloads go to flag 0.
        Assert.Equal(1, li.flag);
        m.start_threads();
        try { wait_done(li); }
        finally { m.stop_threads(); }
        Assert.Equal("COMPLETED", li.status);
        Assert.False(li.start(m.cookie, down));     // finished: only restart gives it back its direction
        Assert.Equal(4, li.state);
    }

    [Fact]
    public void QueueAndSettings_AreReadBackAtTheNextStart()
    {
        manager m = new_manager(false);
        link_item d = queue(m, "http://filehost.example/download.php?id=7", false);
        // The & must survive the XML round trip unchanged.
        link_item u = queue(m, "/tmp/some & file.bin", true);
        // 3L << 30 is 3 GiB, past int range, so sizes and positions must be read back as long.
        u.status = "COMPLETED"; u.flag = 2; u.state = 4; u.size = 3L << 30; u.cur_pos = 3L << 30;
        u.down_link = "http://filehost.example/download.php?id=7"; u.del_link = "http://filehost.example/delete.php?id=7";
        m.param["max_down"] = "3";
        m.param["usr"] = "alice";
        m.save_params();
        m.save_queue("queue.xml");

        manager n = new_manager(false);
        Assert.Equal("3", n.param["max_down"]);
        Assert.Equal("alice", n.param["usr"]);
        Assert.Equal(2, n.link_col.Count);
        Assert.Equal(d.url, n.link_col[0].url);
        // The unstarted download comes back with its waiting status.
        Assert.Equal("waiting...", n.link_col[0].status);
        link_item v = n.link_col[1];
        Assert.Equal(new object[] { u.url, u.status, 2, 4, 3L << 30, 3L << 30, true, u.down_link, u.del_link },
            new object[] { v.url, v.status, v.flag, v.state, v.size, v.cur_pos, v.updown, v.down_link, v.del_link });
    }

    [Fact]
    public void Lists_ShowOneDirectionEach_AndTheRefreshBringsThemUpToDate()
    {
        manager m = new_manager(false);
        m.parse_text(new[] { "http://filehost.example/download.php?id=1", "http://filehost.example/download.php?id=2" }, false);
        m.parse_text(new[] { "/tmp/up.bin" }, true);
        m.print_link_col(1);
        Assert.Equal(1, grid.RowCount);
        Assert.Equal("/tmp/up.bin", grid[0, 0].Value);
        // Column 6 holds the item's index in link_col: the upload was the third item, so 2.
        Assert.Equal(2, grid[6, 0].Value);
        m.print_link_col(0);
        Assert.Equal(2, grid.RowCount);
        Assert.Equal("http://filehost.example/download.php?id=2", grid[0, 1].Value);

        link_item li = m.link_col[1];
        li.status = "downloading...";
        // 5120 of 10240 bytes gives 50 %; the 5120 bytes moved since last_pos show as 5 KB, and
        // the remaining 5120 at that rate give one second, 00:01.
        li.size = 10240; li.cur_pos = 5120; li.last_pos = 0;
        m.refresh_link_col_print(0);
        Assert.Equal("downloading...", grid[1, 1].Value);
        Assert.Equal("50 %", grid[2, 1].Value);
        Assert.Equal("5 KB\\s [00:01 remain]", grid[3, 1].Value);

        li.flag = 2;
        // Only li now has flag 2, so the finished list has one row, and its column 6 shows its
        // index, 1.
        m.print_link_col(2);
        Assert.Equal(1, grid.RowCount);
        Assert.Equal(1, grid[6, 0].Value);
    }
}
