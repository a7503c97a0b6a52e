using System;
using System.IO;

namespace veldatroClientBase.Services
{
    /// <summary>
    /// Hands out files below a "veldatro" folder in the system temp path.
    /// </summary>
    public class TempService
    {
        private string _TempPath;
        public TempService()
        {
            _TempPath = Path.Combine(Path.GetTempPath(), "veldatro");
            CreatePathIfMissing(_TempPath);
        }

        public string GetTempPath()
        {
            return _TempPath;
        }

        public string GetTempFileName(string filename)
        {
            // Each call gets its own GUID subfolder, so equal file names never collide.
            string tempPath = Path.Combine(_TempPath, Guid.NewGuid().ToString());
            CreatePathIfMissing(tempPath);

            return Path.Combine(tempPath, filename);
        }

        public void Clear()
        {
            if (!Directory.Exists(_TempPath))
                return;

            // The files of the GUID subfolders are deleted too; files that cannot be deleted are
            // skipped.
            var files = Directory.GetFiles(_TempPath, "*.*", SearchOption.AllDirectories);
            foreach (var file in files)
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception)
                {

                }
            }
        }

        private void CreatePathIfMissing(string path)
        {
            if (Directory.Exists(path))
                return;

            Directory.CreateDirectory(path);
        }
    }
}
