using System.Drawing;

namespace UIResourceLibCS
{
    /// <summary>
    /// One item of a resource pack: an entry's file name without extension.
    /// </summary>
    public class RescBase
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// An image item; Img stays valid until the ResourceData is disposed.
    /// </summary>
    public class RescImage : RescBase
    {
        public Image Img { get; set; }
    }

    /// <summary>
    /// A config (.ini) item: the entry's UTF-8 text.
    /// </summary>
    public class RescConfig : RescBase
    {
        public string ConfigData { get; set; }
    }
}
