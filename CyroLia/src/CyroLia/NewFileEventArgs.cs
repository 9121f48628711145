/*
 * Holds one RARFileInfo, given at construction, in a public field.
 */
namespace CyroLia
{
    public class NewFileEventArgs
    {
        public RARFileInfo fileInfo;
        public NewFileEventArgs(RARFileInfo fileInfo)
        {
            this.fileInfo = fileInfo;
        }
    }
}
