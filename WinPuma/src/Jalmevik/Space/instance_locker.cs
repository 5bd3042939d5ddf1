/*
 * Holds an exclusively opened lock file beside the module; the finalizer closes and deletes it.
 */
namespace Jalmevik.Space
{
    class instance_locker
    {
        ~instance_locker()
        {
            if (fs != null)
            {
                fs.Close();
                fs.Dispose();
                try
                {
                    System.IO.File.Delete(filepath);
                }
                catch { }
            }
        }

        string filepath = null;
        System.IO.FileStream fs = null;
        public bool get_lock()
        {
            // A repeated call on an already-locked instance returns false without reopening.
            if (fs != null) return false;
            filepath = Jalmevik.Space.AppInfo.ModuleFileName + ".lck";
            try
            {
                // With FileShare.None, the open fails while another handle holds the file, and the
                // outer catch returns false.
                fs = System.IO.File.Open(filepath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
                try { fs.Lock(0, 1); } catch { fs.Dispose(); fs = null; throw; }
                return true;
            }
            catch { }
            return false;
        }
    }
}
