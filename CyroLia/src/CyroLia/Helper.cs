/*
 * Decides where the application reads and writes its files. It prefers the folder the executable
 * started from and falls back to a "kantaris" folder under the user's local application data when
 * that folder cannot be created or written. Each method builds both paths itself, so no state is
 * shared between calls. Before writing to the fallback folder, the code creates that folder and
 * its cache subfolder. Missing settings files are seeded from bytes the caller supplies.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace CyroLia
{
  internal class Helper
  {
    /// <summary>
    /// Returns a cache path ending in a backslash. It uses the startup folder's cache subfolder if
    /// that folder exists and is writable or can be created, and otherwise the local application
    /// data cache, which it creates if needed.
    /// </summary>
    internal static String getCacheDirectory()
    {

      String appPath = Application.StartupPath + @"\cache\";
      String appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\kantaris\cache\";
      if (!Directory.Exists(appPath))
      {
        try
        {
          Directory.CreateDirectory(appPath);
          return appPath;
        }
        catch (Exception)
        {
          createFolder(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\kantaris\");
          createFolder(appDataPath);
          return appDataPath;
        }
      }
      else
      {
        // A folder that already exists may still be read-only, so writability is tested by
        // actually writing rather than assumed.
        if (CanWriteToFolder(appPath))
        {
          return appPath;
        }
        else
        {
          createFolder(appDataPath);
          return appDataPath;
        }
      }
    }

    /// <summary>
    /// Uses the same startup-folder-then-application-data choice as getCacheDirectory, applied to
    /// the base folder instead of its cache subfolder.
    /// </summary>
    internal static String getInitDirectory()
    {

      String appPath = Application.StartupPath + @"\";
      String appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\kantaris\";
      if (!Directory.Exists(appPath))
      {
        try
        {
          Directory.CreateDirectory(appDataPath);
          return appPath;
        }
        catch (Exception)
        {
          createFolder(appDataPath);
          return appDataPath;
        }
      }
      else
      {
        if (CanWriteToFolder(appPath))
        {
          return appPath;
        }
        else
        {
          createFolder(appDataPath);
          return appDataPath;
        }
      }
    }

    /// <summary>
    /// Returns true only when both the permission demand and the creation of a randomly named file
    /// succeed. The folder must end with a separator, because the file name is appended directly to
    /// it.
    /// </summary>
    private static Boolean CanWriteToFolder(String folder)
    {
      // Under full trust the permission check always passes, so a file is also made there (and
      // removed as it closes); any failure means the folder is not writable.
      System.Security.Permissions.FileIOPermission oPermission = new System.Security.Permissions.FileIOPermission(System.Security.Permissions.FileIOPermissionAccess.Write, folder);
      try
      {
        oPermission.Demand();
        File.Create(folder + Path.GetRandomFileName(), 1, FileOptions.DeleteOnClose).Close();
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// On any failure in the startup folder, the same file is written under local application data.
    /// A failure there is not caught and reaches the caller.
    /// </summary>
    internal static void writeAllLines(String fileName, String[] text)
    {
      String appPath = Application.StartupPath + @"\";
      String appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\kantaris\";
      try
      {
        File.WriteAllLines(appPath + fileName, text);
      }
      catch (Exception)
      {
        createFolder(appDataPath);
        createFolder(appDataPath + @"cache\");
        File.WriteAllLines(appDataPath + fileName, text);
      }
    }

    internal static void createFolder(String appFolder)
    {
      if (!Directory.Exists(appFolder))
      {
        Directory.CreateDirectory(appFolder);
      }
    }

    /// <summary>
    /// Returns a writer that starts from an empty file in either branch, since existing content is
    /// overwritten. The caller must close it.
    /// </summary>
    internal static StreamWriter getStreamWriter(String fileName)
    {
      String appPath = Application.StartupPath + @"\";
      String appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\kantaris\";
      try
      {
        if (File.Exists(appPath + fileName))
        {
          return new StreamWriter(appPath + fileName);
        }
        else
        {
          return new StreamWriter(File.Create(appPath + fileName));
        }
      }
      catch (Exception)
      {
        // Falls back to local application data, creating the folder and its cache subfolder only
        // when the file is new.
        if (File.Exists(appDataPath + fileName))
        {
          return new StreamWriter(appDataPath + fileName);
        }
        else
        {
          createFolder(appDataPath);
          createFolder(appDataPath + @"cache\");
          return new StreamWriter(File.Create(appDataPath + fileName));
        }
      }
    }

    /// <summary>
    /// Returns the settings lines. If neither copy exists, byteArray is written as the file's
    /// initial content and then read back.
    /// </summary>
    internal static String[] readSettingsFile(String fileName,byte[] byteArray)
    {
      String appPath = Application.StartupPath + @"\";
      String appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\kantaris\";
      if (!File.Exists(appPath + fileName))
      {
        if (!File.Exists(appDataPath+fileName))
        {
          try
          {
            FileStream fs = File.Create(appPath + fileName);
            fs.Write(byteArray, 0, byteArray.Length);
            fs.Close();
            return File.ReadAllLines(appPath + fileName);
          }
          catch (Exception)
          {
            createFolder(appDataPath);
            createFolder(appDataPath + @"cache\");
            FileStream fs = File.Create(appDataPath + fileName);
            fs.Write(byteArray, 0, byteArray.Length);
            fs.Close();
            return File.ReadAllLines(appDataPath + fileName);
          }
        }
        else
        {
          return File.ReadAllLines(appDataPath + fileName);
        }
      }
      else
      {
        // When the startup folder is read-only, the application data copy is read, because
        // writeAllLines and getStreamWriter write there when the startup folder fails.
        if (CanWriteToFolder(appPath))
        {
          return File.ReadAllLines(appPath + fileName);
        }
        else
        {
          return File.ReadAllLines(appDataPath + fileName);
        }
      }      
    }
  }
}
