/*
 * Static helpers for the cross-promotion code: file paths under the persistent data folder,
 * loading a PNG file into a sprite, and parsing hex colour strings. Image paths are checked to
 * resolve inside that folder. Sprites are built from a pixel copy, so the texture loaded from disk
 * can be destroyed afterwards.
 */
using UnityEngine;
using System.IO;
using System;
using System.Globalization;

namespace Velnotia.CrossPromo
{
    public class Utils
    {
        public const string MORE_APPS_FILENAME = "adsFull.json";

        public static string GetSettingsFilePath()
        {
            // The saved JSON descriptor always lives at this single fixed file name in the data
            // folder.
            return Path.Combine(Application.persistentDataPath, MORE_APPS_FILENAME);
        }

        public static bool ConfigFileExists()
        {
            return File.Exists(GetSettingsFilePath());
        }

        public static Texture2D LoadPNG(string filePath)
        {

            Texture2D tex = null;
            byte[] fileData;
            // A missing file yields null instead of throwing, which GetSprite passes on.
            if (File.Exists(filePath))
            {
                fileData = File.ReadAllBytes(filePath);
                tex = new Texture2D(2, 2);
                tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
            }
            return tex;
        }

        public static Sprite SpriteFromTex2d(Texture2D tex)
        {
            // Copies the pixels into a new texture without mipmaps, and the sprite uses that copy,
            // so the source texture may be destroyed.
            Texture2D copyTex = new Texture2D(tex.width, tex.height, tex.format, false);
            Color[] pix = tex.GetPixels(0, 0, tex.width, tex.height);
            copyTex.SetPixels(pix);
            copyTex.Apply();

            // The pivot is the centre, and 40 pixels make one world unit.
            return Sprite.Create(copyTex, new Rect(0, 0, copyTex.width, copyTex.height), new Vector2(0.5F, 0.5F), 40);
        }

        /// <summary>
        /// Null where the file is absent. The loaded texture is destroyed once the sprite holds its
        /// copy.
        /// </summary>
        public static Sprite GetSprite(string path)
        {
            Texture2D tex = LoadPNG(path);
            if (tex == null)
                return null;
            Sprite sprite = SpriteFromTex2d(tex);
            UnityEngine.Object.Destroy(tex);
            return sprite;
        }

        public static Sprite GetPromoSprite()
        {
            return GetSprite(Utils.GetImagePath());
        }

        public static Sprite GetPromoSprite(string name)
        {
            return GetSprite(Utils.GetImagePath(name));
        }

        public static string GetImagePath()
        {
            // This overload uses one fixed file name, unlike the icon overload, which takes the
            // icon's own name.
            return Path.Combine(Application.persistentDataPath, "Velnotia_Cross_Promo_Image.png");
        }

        public static string GetImagePath(string name)
        {
            string path = Path.Combine(Application.persistentDataPath, name);
            string baseDir = Path.GetFullPath(Application.persistentDataPath);
            // The trailing separator keeps a sibling folder whose name only starts the same from
            // passing the prefix test.
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseDir.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            // A name such as "../x.png", or a rooted path, resolves outside the data folder and
            // throws ArgumentException.
            if (!Path.GetFullPath(path).StartsWith(baseDir, StringComparison.Ordinal))
                throw new ArgumentException("Image name must refer to a file inside the data folder: " + name, "name");
            return path;
        }

        public static Color HexStrToColor(string hex)
        {
            // Both prefixes are removed, so "#FF8000" and "0xFF8000" parse alike to red 255, green
            // 128 and blue 0.
            hex = hex.Replace("0x", string.Empty);
            hex = hex.Replace("#", string.Empty);
            byte a = 255;
            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            // Alpha is read only when exactly eight digits remain; otherwise it stays 255. Fewer
            // than six digits make Substring throw.
            if (hex.Length == 8)
                a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);

            return new Color32(r, g, b, a);
        }

    }
}
