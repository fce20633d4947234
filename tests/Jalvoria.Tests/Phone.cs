using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using JalvoriaApi;
using Microsoft.AspNetCore.Builder;

namespace Jalvoria.Tests
{
    /// <summary>
    /// The app as a person runs it: the back end's stand-in in this process on a free loopback port
    /// (or, with ownBackEnd, the one the launcher starts, as from the README), and the launcher
    /// (stubs/AndroidHost) in its own process, with a new phone's settings folder, driven line by line
    /// as from the keyboard.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        Process _process;
        readonly string _settings = Directory.CreateTempSubdirectory("jalvoria-phone").FullName;

        public WebApplication Api { get; }
        public ApiStore Store { get; }
        public string Screen { get; private set; }

        /// <summary>What the app and the phone wrote to the log (the launcher's standard error), as logcat keeps it.</summary>
        public string Log { get { lock (_log) return _log.ToString(); } }
        readonly StringBuilder _log = new StringBuilder();

        public Phone(IDictionary<string, string> environment = null, bool ownBackEnd = false)
        {
            if (!ownBackEnd)
            {
                Api = JalvoriaApiServer.StartAsync().GetAwaiter().GetResult();
                Store = JalvoriaApiServer.StoreOf(Api);
            }
            Launch(environment);
        }

        /// <summary>Starts the launcher on this phone's settings folder and back end, with the given environment.</summary>
        string Launch(IDictionary<string, string> environment)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            start.ArgumentList.Add(typeof(AndroidHost.Program).Assembly.Location);
            if (Api != null)
            {
                start.ArgumentList.Add("--api");
                start.ArgumentList.Add(System.Linq.Enumerable.First(Api.Urls).TrimEnd('/'));
            }
            start.Environment["JALVORIA_SETTINGS_DIR"] = _settings;
            foreach (var variable in environment ?? new Dictionary<string, string>())
            {
                start.Environment[variable.Key] = variable.Value;
            }
            _process = Process.Start(start);
            _process.ErrorDataReceived += (s, e) => { lock (_log) _log.AppendLine(e.Data); };
            _process.BeginErrorReadLine();
            return Screen = ReadScreen();
        }

        /// <summary>Types one command and returns the screen that follows.</summary>
        public string Do(string command)
        {
            _process.StandardInput.WriteLine(command);
            _process.StandardInput.Flush();
            return Screen = ReadScreen();
        }

        /// <summary>Finds the number the screen gives the first line that contains the text.</summary>
        public int Find(string text)
        {
            foreach (var line in Screen.Split('\n'))
            {
                if (line.StartsWith("[") && line.Contains(text))
                {
                    return int.Parse(line.Substring(1, line.IndexOf(']') - 1));
                }
            }
            throw new InvalidOperationException($"'{text}' is not on the screen:\n{Screen}");
        }

        public string Tap(string text) => Do("tap " + Find(text));

        /// <summary>Taps a menu item: the last line that names it (a group's row names all its items first).</summary>
        public string TapItem(string text)
        {
            var number = 0;
            foreach (var line in Screen.Split('\n'))
            {
                if (line.StartsWith("[") && line.Contains(text))
                {
                    number = int.Parse(line.Substring(1, line.IndexOf(']') - 1));
                }
            }
            return Do("tap " + number);
        }

        public string Type(string field, string text) => Do($"type {Find(field)} {text}");

        /// <summary>Logs in with the seeded study and passes the consents.</summary>
        public string LogIn(string studyId = "JALV-STUDY-01", string token = "PT-4821-7733")
        {
            Type("StudyIDPlaceholder", studyId);
            Type("TokenLoginViewLoginPlaceholder", token);
            return Tap("ButtonLogin");
        }

        string ReadScreen()
        {
            var text = new StringBuilder();
            var reader = _process.StandardOutput;
            var read = Task.Run(() =>
            {
                int c;
                while ((c = reader.Read()) >= 0)
                {
                    text.Append((char)c);
                    if (text.Length >= 3 && text[^1] == ' ' && text[^2] == '>' && text[^3] == '\n')
                    {
                        return true;
                    }
                }
                return false;
            });
            if (!read.Wait(TimeSpan.FromSeconds(90)) || !read.Result)
            {
                throw new InvalidOperationException("The launcher stopped answering:\n" + text);
            }
            return text.ToString(0, text.Length - 2);
        }

        public void Dispose()
        {
            try
            {
                _process.StandardInput.WriteLine("quit");
                if (!_process.WaitForExit(10000))
                {
                    _process.Kill(true);
                }
            }
            catch (InvalidOperationException)
            {
            }
            Api?.StopAsync().GetAwaiter().GetResult();
            Api?.DisposeAsync().AsTask().GetAwaiter().GetResult();
            Directory.Delete(_settings, true);
        }

        /// <summary>Quits the launcher and starts it again on the same settings folder and back end,
        /// with the environment's NAME=value pairs; returns the first screen.</summary>
        public string Relaunch(params string[] environment)
        {
            _process.StandardInput.WriteLine("quit");
            _process.WaitForExit(10000);
            return Launch(environment.ToDictionary(pair => pair.Substring(0, pair.IndexOf('=')), pair => pair.Substring(pair.IndexOf('=') + 1)));
        }

        /// <summary>Logs in, switches on every consent and accepts each consent page, then leaves the
        /// welcome screen: the home page.</summary>
        public string GoHome()
        {
            LogIn();
            while (Screen.Contains("ConsentView)"))
            {
                AcceptConsent();
            }
            return Tap("ButtonContinue");
        }

        /// <summary>Switches on every consent on the page and accepts.</summary>
        public string AcceptConsent()
        {
            while (Screen.Contains("switch: off"))
            {
                Do("toggle " + Find("switch: off"));
            }
            return Tap("StringAccept");
        }

        /// <summary>The phone's settings file (Plugin.Settings stand-in), kept between starts.</summary>
        public string SettingsFile => Path.Combine(_settings, "settings.json");
    }
}
