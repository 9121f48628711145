/*
 * Builds a Rectangle for the Kantaris form from an XML node's x, y, width and height child
 * elements.
 */
using System;
using System.Drawing;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using PlayUtilities;

namespace CyroLia
{
    public partial class Kantaris : Form
    {
        #region Unsorted...

        private Rectangle getRectangle(XmlNode node)
        {
            // Each child's text is parsed with Convert.ToInt32, so values 10, 20, 100, 50 give
            // Rectangle(10, 20, 100, 50). A missing child throws NullReferenceException, and
            // non-numeric text throws FormatException.
            return new Rectangle(Convert.ToInt32(node.SelectSingleNode("x").InnerText),
                Convert.ToInt32(node.SelectSingleNode("y").InnerText),
                Convert.ToInt32(node.SelectSingleNode("width").InnerText),
                Convert.ToInt32(node.SelectSingleNode("height").InnerText));
        }

        #endregion
    }
}
