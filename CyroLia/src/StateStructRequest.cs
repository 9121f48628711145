/*
 * Declares a plain value type of three public integer fields, with no behavior; a default instance
 * holds all zeros.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Web;

public struct StateStructRequest
{
    public int state1;
    public int state2;
    public int state3;
}
