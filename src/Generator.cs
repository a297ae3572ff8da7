/*
 * Parses the JSON arguments, adds the models and destination paths, and copies a model there. With
 * no theme given it reuses the theme an earlier run saved in model.json; otherwise it copies that
 * theme's images and saves the theme. It then builds the palette and background.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ModelGenerator
{
    public partial class Generator
    {
        public static void Generate(String dest, String args)
        {
            dynamic json = JObject.Parse(args);
            json.modelsPath = "Lib/TemplateCreator/models/";
            json.destinationPath = dest;
            CopyModel(json);

            // If model.json is missing, theme keeps its "None" or empty value for the steps below.
            if (json.theme == "None" || json.theme == string.Empty)
            {
                var modelJsonPath = Path.Combine(json.destinationPath.ToString(), "model.json");
                if (File.Exists(modelJsonPath))
                {
                    Dictionary<string, object> model = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(modelJsonPath));
                    json.theme = model["theme"].ToString();
                }
            }
            else
            {
                CopyImageFromTheme(json);
                // Saved so that a later call without a theme can recover it.
                File.WriteAllText(Path.Combine(json.destinationPath.ToString(), "model.json"), "{'theme':'" + json.theme + "'}");
            }
            GeneratePalette(json);
            ChangeBackground(json);
        }
    }
}
