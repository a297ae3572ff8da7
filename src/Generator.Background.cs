/*
 * Gives the background a new random image name, copies the source image into the destination's
 * Images folder when an image is used, then applies the model to each .pag file.
 */
using System.Dynamic;
using System.IO;
using Newtonsoft.Json;

namespace ModelGenerator
{
    public partial class Generator
    {
        private static void ChangeBackground(dynamic model)
        {
            // The name is set even when no image is used; an existing copy with the same name is
            // overwritten.
            model.background.imageName = "background-" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + "." + model.background.imageExtension;
            if ((bool)model.background.useImage)
            {
                File.Copy(model.background.imagePath.ToString(), model.destinationPath.ToString() + "/Images/" + model.background.imageName, true);
            }

            // Only .pag files directly in the destination folder are matched, not those in
            // subfolders.
            foreach (var file in Directory.EnumerateFiles(model.destinationPath.ToString(), "*.pag"))
            {
                ChangeBackground(file, model);
            }
        }
    }
}
