using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

/// <summary>
/// Starts the built host as a child process with its own player prefs file, types the commands,
/// and hands back what it printed. Starts with the same HostRun share the prefs, as on one phone.
/// </summary>
public class HostRun
{
    public string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

    /// <summary>
    /// Player prefs as the game left them after an earlier start ("key", "s:value" pairs).
    /// </summary>
    public HostRun withPrefs(string json)
    {
        File.WriteAllText(prefsPath, json);
        return this;
    }

    /// <summary>
    /// A saved user: the packed user data under AllData.
    /// </summary>
    public HostRun withUser(string allData)
    {
        return withPrefs("{\"AllData\":\"s:" + allData + "\",\"SetLanguage\":\"s:true\"}");
    }

    public string prefs
    {
        get { return File.ReadAllText(prefsPath); }
    }

    public string runIn(string lang, params string[] commands)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "example.dll") + "\"");
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        info.Environment["PLAYERPREFS"] = prefsPath;
        info.Environment["LANG"] = lang;
        info.Environment.Remove("LANGUAGE");
        using (Process process = Process.Start(info))
        {
            Task<string> errors = process.StandardError.ReadToEndAsync();
            Task<string> output = process.StandardOutput.ReadToEndAsync();
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            process.StandardInput.Close();
            process.WaitForExit();
            return output.Result + errors.Result;
        }
    }

    public string run(params string[] commands)
    {
        return runIn("en_US.UTF-8", commands);
    }

    /// <summary>
    /// What the host printed for the n-th time the command was typed (1 is the first, -1 the last).
    /// </summary>
    public static string after(string output, string command, int n = -1)
    {
        string mark = "> " + command + "\n";
        int at = n > 0 ? -1 : output.LastIndexOf(mark);
        for (int i = 0; i < n; i++)
        {
            at = output.IndexOf(mark, at + 1);
        }
        Assert(at >= 0, "never typed: " + command + " in\n" + output);
        int end = output.IndexOf("\n> ", at + mark.Length - 1);
        return end < 0 ? output.Substring(at + mark.Length) : output.Substring(at + mark.Length, end - at - mark.Length + 1);
    }

    private static void Assert(bool holds, string what)
    {
        if (!holds)
        {
            throw new InvalidOperationException(what);
        }
    }
}
