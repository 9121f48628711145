/*
 * Holds a password, empty by default, and a continue flag that starts true.
 */
using System.Windows.Forms;
using CyroLia;
using Declarations.Events;

namespace CyroLia
{
    public class PasswordRequiredEventArgs
    {
        public string Password = string.Empty;
        public bool ContinueOperation = true;
    }
}
