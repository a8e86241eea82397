using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Text;
using CommonUtilLibCS;

namespace UIResourceLibCS
{
    /// <summary>
    /// Reads resource packs (.urs): zip archives whose entries become the items of a
    /// ResourceData. .png .jpg .jpeg .bmp .gif entries are images, .ini entries configs, and
    /// anything else a plain item.
    /// </summary>
    public class ResourcesRW
    {
        public ResourceData LoadFromFile(string strFileName)
        {
            ResourceData data = new ResourceData();
            using (ZipArchive zip = new ZipArchive(File.OpenRead(CommonUtility.LocalPath(strFileName)), ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    RescBase item;
                    MemoryStream ms = new MemoryStream();
                    using (Stream stream = entry.Open())
                    {
                        stream.CopyTo(ms);
                    }
                    ms.Position = 0;
                    switch (Path.GetExtension(entry.Name).ToLowerInvariant())
                    {
                        case ".png":
                        case ".jpg":
                        case ".jpeg":
                        case ".bmp":
                        case ".gif":
                            // The stream stays open for the image's lifetime, as GDI+ requires.
                            item = new RescImage { Img = Image.FromStream(ms) };
                            break;
                        case ".ini":
                            item = new RescConfig { ConfigData = new StreamReader(ms, Encoding.UTF8).ReadToEnd() };
                            break;
                        default:
                            item = new RescBase();
                            break;
                    }
                    item.Name = Path.GetFileNameWithoutExtension(entry.Name);
                    data.Add(item);
                }
            }
            return data;
        }
    }
}
