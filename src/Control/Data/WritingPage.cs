/*
 * Holds a page's text and optional URL and stores them as a small XML file. The file has a page
 * root with a text element and, when a URL is set, a url element. Saving and loading both turn
 * CRLF into LF, and loading returns an empty or partly filled page rather than throwing.
 */
using System;
using Pelvitia.MyCloudBoard.Device.Desktop.Common;
using System.Text;
using System.Xml;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control.Data
{
    public class WritingPage : AbstractData
    {
        #region WritingPage data

        private string text = "";
        public string TextInfo
        {
            get { return text; }
            set { SetProperty(ref  text, value); }
        }

        private string url;
        public string UrlInfo
        {
            get { return url; }
            set { SetProperty(ref  url, value); }
        }

        /// <summary>
        /// Returns false for both a null URL and an empty one, so the save writes no url element in
        /// either case.
        /// </summary>
        public bool IsExistUrl()
        {
            return url != null && 0 < url.Length;
        }

        #endregion

        public static void SaveAsync(StorageFile outFile, WritingPage data)
        {
            XmlDocument document = new XmlDocument();
            XmlElement pageElement = document.CreateElement("page");
            document.AppendChild(pageElement);

            XmlElement textElement = document.CreateElement("text");
            XmlText textNode = document.CreateTextNode(data.TextInfo.Replace("\r\n", "\n"));
            textElement.AppendChild(textNode);
            pageElement.AppendChild(textElement);

            if (data.IsExistUrl())
            {
                XmlElement urlElement = document.CreateElement("url");
                XmlText urlNode = document.CreateTextNode(data.UrlInfo);
                urlElement.AppendChild(urlNode);
                pageElement.AppendChild(urlElement);
            }

            // Writes UTF-8 to the file's path with no indentation; the using block closes the
            // writer even if saving throws.
            using (XmlTextWriter writer = new XmlTextWriter(outFile.Path, Encoding.UTF8))
            {
                writer.Formatting = Formatting.None;
                document.Save(writer);
            }
        }

        public static WritingPage LoadAsync(StorageFile inFile)
        {
            WritingPage page = new WritingPage();
            try
            {
                XmlDocument document = new XmlDocument();
                // With no resolver set, DTDs or external entities that the file refers to are not
                // fetched.
                document.XmlResolver = null;
                document.Load(inFile.Path);
                XmlElement root = document.DocumentElement;
                if (root != null)
                {
                    // Each child is cast to XmlElement. A child of another node kind, such as a
                    // comment, makes the cast throw, and the empty catch then returns the page
                    // with only the fields read so far. Elements with other names are skipped.
                    foreach (XmlElement element in root.ChildNodes)
                    {
                        switch (element.Name)
                        {
                            case "text":
                                page.TextInfo = element.InnerText.Replace("\r\n", "\n");
                                break;
                            case "url":
                                page.UrlInfo = element.InnerText;
                                break;
                        }
                    }
                }
            }
            catch
            {
            }
            return page;
        }
    }
}
