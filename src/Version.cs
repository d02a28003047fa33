using System;

namespace RALNEZO
{
    /// <summary>
    /// A singleton holding major, minor and build numbers.
    /// </summary>
    public class Version : Singleton<Version>
    {
        public int major;
        public int minor;
        public int build;
    }
}
