using System.IO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Dynamic;

namespace ModelGenerator
{
    public partial class Generator
    {
        /// <summary>
        /// Copies every file in the theme's folder under the working directory's Lib/Categories
        /// into the destination's Images folder, so the result depends on the process's current
        /// directory.
        /// </summary>
        static private void CopyImageFromTheme(dynamic model)
        {
            dynamic themeImages = Directory.EnumerateFiles(Path.Combine(Directory.GetCurrentDirectory(), "Lib/Categories/" + model.theme), "*.*");
            string destinationPath = Path.Combine(model.destinationPath.ToString(), "Images");
            if (!Directory.Exists(destinationPath))
            {
                Directory.CreateDirectory(destinationPath);
            }
            foreach (string path in themeImages)
            {           
                string destFile = System.IO.Path.Combine(destinationPath, System.IO.Path.GetFileName(path));
                // Overwrite is true, so files already in Images with the same name are replaced.
                System.IO.File.Copy(path, destFile,true);
            }
        }

        static private void CopyModel(dynamic model)
        {
            // The style is appended to modelsPath with no separator, so modelsPath must end with
            // one.
            DirectoryCopy(model.modelsPath.ToString() + model.style, model.destinationPath.ToString(), true);
        }

        /// <summary>
        /// Copies every file of sourceDirName into destDirName, creating it when missing and
        /// overwriting files already there; with copySubDirs, each sub-folder the same way.
        /// </summary>
        static private void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            Directory.CreateDirectory(destDirName);
            foreach (string path in Directory.GetFiles(sourceDirName))
            {
                System.IO.File.Copy(path, System.IO.Path.Combine(destDirName, System.IO.Path.GetFileName(path)), true);
            }
            if (copySubDirs)
            {
                foreach (string subDir in Directory.GetDirectories(sourceDirName))
                {
                    DirectoryCopy(subDir, System.IO.Path.Combine(destDirName, System.IO.Path.GetFileName(subDir)), true);
                }
            }
        }
    }
}
