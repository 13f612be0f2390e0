using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Threading;
using MerchantSeas;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One App for the whole run, created as Program creates it and driven from one thread (MonoGame
/// does graphics work on the thread that created the game), logged in through Login's fields and
/// its Login button as the sample player anna.
/// </summary>
public static class Client
{
    static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
    public static bool sawSplash, sawLogin;

    static Client()
    {
        Thread thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); });
        thread.IsBackground = true;
        thread.Start();
    }

    static bool started;

    public static void Start()
    {
        if (started) return;
        started = true;
        Load();
        On(() =>
        {
            new App();
            sawSplash = App.state == App.STATE.splash;
            while (App.state != App.STATE.login) App.game.RunOneFrame();
            App.game.RunOneFrame();
            sawLogin = App.state == App.STATE.login;
            Login.userName = "anna";
            Login.userPass = "sea123";
            LoginButton().clickFunc();
            Frames(3);
            foreach (App.UPDATE u in Enum.GetValues(typeof(App.UPDATE)))
                App.lastUpdate[u] = double.MaxValue;
        });
    }

    /// <summary>Runs the action on the game's thread and waits for it.</summary>
    public static void On(Action action)
    {
        Exception error = null;
        using ManualResetEventSlim done = new ManualResetEventSlim();
        work.Add(() => { try { action(); } catch (Exception e) { error = e; } finally { done.Set(); } });
        done.Wait();
        if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) App.game.RunOneFrame();
    }

    public static Button LoginButton() => (Button)Login.buttonList[2];

    /// <summary>A fresh sample world, and the client's own state read from it again.</summary>
    public static void Fresh(string sql = "")
    {
        Start();
        Load();
        if (sql != "") Sql(sql);
        On(() =>
        {
            App.ships.Clear();
            App.ship = new Ship(1);
            Port.currentStore = null;
            Port.inStore = false;
            Menu.current = Menu.MENU.none;
            Message.show = false;
            PlayerInfo.selectedPlayer = 0;
            WorldMap.explored.Clear();
            Port.getPortData();
        });
    }

    public static void Sql(string sql) => Value(sql);

    public static string Value(string sql)
    {
        using MySqlConnection db = new MySqlConnection(Environment.GetEnvironmentVariable("GAME_DB"));
        db.Open();
        return Convert.ToString(new MySqlCommand(sql, db).ExecuteScalar());
    }

    static void Load()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "db/schema.sql"))) root = Path.GetDirectoryName(root);
        string schema = File.ReadAllText(Path.Combine(root, "db/schema.sql"));
        string drop = string.Concat(Regex.Matches(schema, @"CREATE TABLE (\w+)").Select(m => "DROP TABLE IF EXISTS " + m.Groups[1].Value + ";"));
        Sql(drop + schema + File.ReadAllText(Path.Combine(root, "stubs/world.sql")));
    }

    /// <summary>
    /// Presses Return on the message box with this caption from another process, as a user would,
    /// and tells whether one was shown.
    /// </summary>
    public static Process Dismiss(string caption)
    {
        return Process.Start("bash", new[] { "-c",
            "for i in $(seq 200); do id=$(xwininfo -root -tree | grep -F \"\\\"$0\\\":\" | awk '{print $1}' | head -1);" +
            " if [ -n \"$id\" ]; then sleep 0.3; xdotool key --window \"$id\" Return; exit 0; fi; sleep 0.1; done; exit 1", caption });
    }

    public static void Shown(Process box)
    {
        Assert.True(box.WaitForExit(30000) && box.ExitCode == 0, "no message box was shown");
    }
}
