/*
 * Writes the model's first ten palette entries to Palette.LMPAL in its destination folder, as one
 * MASKCOLOR block with one named line of four values per entry.
 */
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ModelGenerator
{
    public partial class Generator
    {
        // The mask-colour name of each palette entry, in order.
        private static readonly string[] colors = { "COLOR0", "COLOR1", "COLOR2", "COLOR3", "COLOR4", "COLOR5", "COLOR6", "COLOR7", "COLOR8", "COLOR9" };

        /// <summary>
        /// Model members resolve at run time, so a palette with fewer than ten entries, or fewer
        /// than four values per entry, fails there.
        /// </summary>
        private static void GeneratePalette(dynamic model)
        {
            using (var writer = new System.IO.StreamWriter(model.destinationPath.ToString() + "/Palette.LMPAL"))
            {
                writer.WriteLine("MASKCOLOR {");
                for (var paletteIdx = 0; paletteIdx < 10; paletteIdx ++)
                {
                    // For example, entry 0 holding [255, 0, 0, 255] becomes "COLOR0 255 0 0 255".
                    writer.WriteLine((colors[paletteIdx] + " " + model.palette[paletteIdx][0] + " " + model.palette[paletteIdx][1] + " " + model.palette[paletteIdx][2] + " " + model.palette[paletteIdx][3]));
                }
                writer.WriteLine("}");
            }
        }
    }
}
