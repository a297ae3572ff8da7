/*
 * Applies a model's background settings and theme pictures to a page description text file,
 * rewriting the file in place. It reads all lines into a list and moves one index forward through
 * it. It finds marker lines ("PAGE {", "GoogleAnalytics {", "}") and then steps fixed line offsets
 * from them, overwriting, inserting values into or removing lines. When a theme is set, pictures
 * from Lib/Categories/<theme> under the current directory are copied into the destination Images
 * folder, and their relative paths are written into the page. If a marker is absent, the search
 * runs past the end of the list and throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace ModelGenerator
{
    public partial class Generator
    {
        private static void ChangeBackground(string page, dynamic model)
        {
            List<string> list = new List<string>(File.ReadAllLines(page));
            int index = 0;
            while (list[index] != "PAGE {")
                ++index;
            // The first background color line sits five lines below the PAGE header.
            index += 5;
            // The "FF" prefix makes the color fully opaque, so color1 and color2 are expected as
            // six hex digits of RGB.
            list[index++] = "ARGB:FF" + model.background.color1;
            list[index++] = "ARGB:FF" + model.background.color2;
            list[index++] = (string) model.background.gradientStyle;
            if (!(bool) model.background.keepDefault)
            {
                if ((bool) model.background.useImage)
                {
                    list[index++] = ".\\Images\\" + model.background.imageName;
                }
                else
                {
                    list[index++] = "NULL";
                }
            }
            else
            {
                // The check for NULL means a theme picture only replaces an image that is already
                // set and never fills an empty slot.
                if (model.theme != "None" && model.theme != string.Empty && list[index] != "NULL")
                {
                    string themeFolder = Path.Combine(Directory.GetCurrentDirectory(), "Lib/Categories/" + model.theme);
                    string[] files = Directory.GetFiles(themeFolder, "*.*");
                    if (files.Any())
                    {
                        // With three files, Next(3) returns 0, 1 or 2, so each call may pick a
                        // different picture.
                        int pick = new Random().Next(files.Length);
                        string fileName = Path.GetFileName(files[pick]);
                        File.Copy(files[pick], model.destinationPath.ToString() + "/Images/" + fileName, true);
                        list[index] = ".\\Images\\" + fileName;
                    }
                }
                // Steps past the image line, whether it was kept or replaced, to match the index++
                // in the other branch.
                ++index;
            }
            index += 6;
            // A "0" flag means a brace-closed block follows, and it is skipped before the stop
            // count is read.
            if (list[index++] == "0")
            {
                while (list[index] != "}")
                    ++index;
                ++index;
            }
            // This line holds the number of gradient stops, and each stop takes two lines.
            int count = int.Parse(list[index]);
            if (model.background.gradientStyle != 0 && !(bool) model.background.useImage)
            {
                // Only the first line of each pair is recolored. For example, with a count of 2,
                // the lines at index+2 and index+4 get color1.
                index += 2;
                for (int i = 0; i < count; ++i)
                {
                    list[index++] = "ARGB:FF" + model.background.color1;
                    ++index;
                }
            }
            else
            {
                // The count is set to zero and the stop lines are deleted, plus one extra line
                // when any stops existed. For example, a count of 3 removes 7 lines.
                list[index++] = "0";
                for (int i = 0; i < count; ++i)
                    list.RemoveRange(index, 2);
                if (count > 0)
                    list.RemoveAt(index);
            }
            while (list[index] != "GoogleAnalytics {")
                ++index;
            ++index;
            while (list[index] != "}")
                ++index;
            // The four lines after the GoogleAnalytics closing brace are flag rows, and they
            // differ for image and plain backgrounds.
            if (!(bool) model.background.keepDefault)
            {
                if ((bool) model.background.useImage)
                {
                    list[++index] = "1 1 1 2";
                    list[++index] = "0 0 0 1";
                    list[++index] = "0 0 0 0";
                    list[++index] = "0 0 0 0";
                }
                else
                {
                    list[++index] = "1 0 0 0";
                    list[++index] = "0 0 0 0";
                    list[++index] = "0 0 0 0";
                    list[++index] = "0 0 0 0";
                }
            }
            else
            {
                // With keepDefault set, the four rows stay unchanged and are only stepped over.
                index += 4;
            }
            if (model.theme != "None" && model.theme != string.Empty)
            {
                string path = Path.Combine(Directory.GetCurrentDirectory(), "Lib/Categories/" + model.theme);
                // Only .jpg files are used here, while the background pick above accepts any file.
                string[] images = Directory.GetFiles(path, "*.jpg");
                if (images.Any())
                {
                    int imageIndex = 0;
                    ++index;
                    for (; index < list.Count; ++index)
                    {
                        if (list[index] == "IMAGE {" && list[index + 2] != "NULL")
                        {
                            index += 2;
                            // The modulo cycles through the pictures. For example, two pictures
                            // spread over three slots give indexes 0, 1, 0.
                            string source = images[imageIndex % images.Length];
                            string fileName = Path.GetFileName(source);
                            File.Copy(source, model.destinationPath.ToString() + "/Images/" + fileName, true);
                            list[index] = ".\\Images\\" + fileName;
                            ++imageIndex;
                        }
                        // A BOX keeps its image path as the last space-separated token seven lines
                        // below its header, and only that token is replaced.
                        if (list[index] == "BOX {" && !list[index + 7].Contains("NULL"))
                        {
                            index += 7;
                            string[] tokens = list[index].Split(' ');
                            string source = images[imageIndex % images.Length];
                            string fileName = Path.GetFileName(source);
                            File.Copy(source, model.destinationPath.ToString() + "/Images/" + fileName, true);
                            tokens[tokens.Length - 1] = ".\\Images\\" + fileName;
                            list[index] = string.Join(" ", tokens);
                            ++imageIndex;
                        }
                    }
                }
            }
            File.WriteAllLines(page, list);
        }
    }
}
