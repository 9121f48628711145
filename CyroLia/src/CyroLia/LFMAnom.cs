/*
 * Requests a session over XML-RPC through a generated IStateName proxy and returns the reply's
 * second element, or null when the call fails.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace CyroLia
{
    public class LFMAnom
    {
        public LFMAnom()
        {

        }

        public String getSession()
        {
            String[] strArray;
            IStateName isn = CookComputing.XmlRpc.XmlRpcProxyGen.Create<IStateName>();
            try
            {
                strArray = isn.GetSession();
                return strArray[1];
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
