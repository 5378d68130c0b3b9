using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace ExcelConnect.Tests
{
    /// <summary>
    /// Temporary folders and the built program, for tests that start ExcelConnect.exe.
    /// </summary>
    static class TestFolders
    {
        const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        /// <summary>A field of o, its own or a base class's, whatever its access.</summary>
        public static T Field<T>(object o, string name)
        {
            var type = o.GetType();
            while (type.GetField(name, Members) == null)
            {
                type = type.BaseType;
            }
            return (T)type.GetField(name, Members).GetValue(o);
        }

        /// <summary>Calls a method of o, whatever its access.</summary>
        public static void Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Members).Invoke(o, args);

        public static string NewFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "ectest", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A workbook with the sheets (the first row of each is the header); dates get Excel's
        /// own date format, which EPPlus reads back as a date.</summary>
        public static string Workbook(params (string Name, object[][] Rows)[] sheets)
        {
            var path = Path.Combine(NewFolder(), "fil.xlsx");
            using (var package = new ExcelPackage(new FileInfo(path)))
            {
                foreach (var s in sheets)
                {
                    var sheet = package.Workbook.Worksheets.Add(s.Name);
                    for (int r = 0; r < s.Rows.Length; r++)
                    {
                        for (int c = 0; c < s.Rows[r].Length; c++)
                        {
                            sheet.Cells[r + 1, c + 1].Value = s.Rows[r][c];
                            if (s.Rows[r][c] is DateTime)
                            {
                                sheet.Cells[r + 1, c + 1].Style.Numberformat.Format = "mm-dd-yy";
                            }
                        }
                    }
                }
                package.Save();
            }
            return path;
        }

        static string Here => Path.GetDirectoryName(new Uri(typeof(TestFolders).Assembly.CodeBase).LocalPath);

        /// <summary>The checkout's root folder.</summary>
        public static string RepoRoot
        {
            get
            {
                var root = Here;
                while (!File.Exists(Path.Combine(root, "ExcelConnect.csproj")))
                {
                    root = Path.GetDirectoryName(root);
                }
                return root;
            }
        }

        /// <summary>A copy of the built program's folder, so that a run may change its files.</summary>
        public static string CopyOfProgram()
        {
            var configuration = new DirectoryInfo(Here).Parent.Name;
            var source = Path.Combine(RepoRoot, "bin", configuration, "net48");
            var target = NewFolder();
            foreach (var f in Directory.GetFiles(source))
            {
                File.Copy(f, Path.Combine(target, Path.GetFileName(f)));
            }
            return target;
        }

        /// <summary>The first sheet of a file as rows of cell texts, the header first.</summary>
        public static string[][] Sheet(string path)
        {
            using (var package = new ExcelPackage(new FileInfo(path)))
            {
                var sheet = package.Workbook.Worksheets.First();
                return Enumerable.Range(1, sheet.Dimension.End.Row)
                    .Select(r => Enumerable.Range(1, sheet.Dimension.End.Column).Select(c => sheet.Cells[r, c].Text).ToArray()).ToArray();
            }
        }

        /// <summary>The profile folder (settings, logs, mapping files, export folders) in folder (else a new one) while it lives.</summary>
        public class TempProfile : IDisposable
        {
            readonly string old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

            public TempProfile(string folder = null) => Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder ?? NewFolder());

            public void Dispose() => Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
        }

        /// <summary>A recording xdg-open first on PATH while it lives: it keeps each path handed to it.</summary>
        public class XdgOpen : IDisposable
        {
            readonly string old = Environment.GetEnvironmentVariable("PATH");
            readonly string folder = NewFolder();
            string Record => Path.Combine(folder, "opened");

            public XdgOpen()
            {
                File.WriteAllText(Path.Combine(folder, "xdg-open"), "#!/bin/sh\necho \"$1\" >> " + Record + "\n");
                Run("chmod", "+x " + Path.Combine(folder, "xdg-open"));
                Environment.SetEnvironmentVariable("PATH", folder + ":" + old);
            }

            /// <summary>The paths handed on, once there are count of them (xdg-open runs beside the program).</summary>
            public string[] Opened(int count)
            {
                for (int i = 0; i < 300 && (!File.Exists(Record) || File.ReadAllLines(Record).Length < count); i++)
                {
                    Thread.Sleep(100);
                }
                return File.Exists(Record) ? File.ReadAllLines(Record) : new string[0];
            }

            public void Dispose() => Environment.SetEnvironmentVariable("PATH", old);
        }

        /// <summary>Starts the program under Mono with its own home folder.</summary>
        public static Process Start(string programFolder, string home, string workingFolder, params string[] args)
        {
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(programFolder, "ExcelConnect.exe") + "\" " + string.Join(" ", args))
            {
                WorkingDirectory = workingFolder,
                UseShellExecute = false
            };
            psi.EnvironmentVariables["HOME"] = home;
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
            return Process.Start(psi);
        }

        /// <summary>The X map state of each window titled ExcelConnect, by window id.</summary>
        public static Dictionary<string, string> WindowStates()
        {
            var ids = Run("xwininfo", "-root -tree").Split('\n').Where(l => l.Contains("\"ExcelConnect\"")).Select(l => l.Trim().Split(' ')[0]).Distinct();
            return ids.ToDictionary(id => id, id => Run("xwininfo", "-id " + id).Split('\n').First(l => l.Contains("Map State")).Split(':')[1].Trim());
        }

        static string Run(string file, string args)
        {
            var p = Process.Start(new ProcessStartInfo(file, args) { RedirectStandardOutput = true, UseShellExecute = false });
            var output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }
}
