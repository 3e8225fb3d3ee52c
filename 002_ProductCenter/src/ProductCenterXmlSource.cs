/*
 * Reads typed values from optional XML elements and attributes, returning the caller's default
 * when the node is absent or its text cannot be converted.
 */
using System;
using System.Xml.Linq;
using System.Drawing;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class ProductCenterXmlSource
    {
        #region Methods
        public static string GetElementValue(XElement xElement, string defaultValue)
        {
            if (xElement != null)
            {
                // An element that is present but empty gives an empty string, not the default.
                defaultValue = xElement.Value.ToString();
            }
            return defaultValue;
        }

        public static int GetElementValue(XElement xElement, int defaultValue)
        {
            if (xElement != null)
            {
                try
                {
                    // Text that is not a valid integer, or that is out of range, leaves the
                    // default.
                    defaultValue = int.Parse(xElement.Value.ToString());
                }
                catch
                { }
            }
            return defaultValue;

        }

        public static bool GetElementValue(XElement xElement, bool defaultValue)
        {
            if (xElement != null)
            {
                try
                {
                    // The text is read as an integer and any nonzero value is true: "0" gives
                    // false, "2" gives true, and "true" fails to parse and keeps the default.
                    defaultValue = Convert.ToBoolean(int.Parse(xElement.Value));
                }
                catch { }
            }
            return defaultValue;
        }

        public static Image GetImageByElement(XElement xElement)
        {
            Image image = null;
            if (xElement != null)
            {
                try
                {
                    // The element text is used as a file name under the XML folder; a missing file
                    // or a load error gives null.
                    image = InternalHelper.GetImageFromCache(xElement.Value.ToString());
                }
                catch
                { }
            }
            return image;
        }

        internal static string GetElementAttribute(XElement xElement, string name, string defaultValue)
        {
            // xElement must not be null here, because Attribute is called on it directly.
            XAttribute xAttribute = xElement.Attribute(name);
            if (xAttribute != null)
            {
                defaultValue = xAttribute.Value;
            }
            return defaultValue;
        }
        #endregion
    }
}
