/*
 * Starts the Windows Forms application, passing the command-line arguments to a
 * SingleInstanceManager.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

namespace CyroLia
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
			
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);   
			SingleInstanceManager sim=new SingleInstanceManager();

            // Set before Run so formatting on this thread is locale-independent.
            Application.CurrentCulture = CultureInfo.InvariantCulture;
			sim.Run(args);

        }
    }
}
