using System;
using System.IO;
using XMLInterface;

namespace XMLInterface.Tests
{
    /// <summary>
    /// Sessions over the site's saved RK7 answers, as Global builds them in WithoutDllMode.
    /// </summary>
    static class TestData
    {
        public static readonly string Root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "RK7");

        public static RK7Session Session(string xmlDir = null)
        {
            return new RK7Session(new RK7DataDebug(xmlDir ?? Path.Combine(Root, "xml"), Path.Combine(Root, "img")), "Test");
        }

        /// <summary>
        /// A private copy of the saved answers that a test may change between refreshes.
        /// </summary>
        public static string CopyXml()
        {
            string dir = Path.Combine(Path.GetTempPath(), "rk7-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(Path.Combine(Root, "xml")))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            return dir;
        }
    }
}
