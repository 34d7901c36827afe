// Stand-in for the maker's Peldabex.Util library: Common.GetHardDiskLargestFreeSpace.
using System.IO;
using System.Linq;

namespace Peldabex.Util
{
    public static class Common
    {
        /// <summary>
        /// The root folder of the fixed drive with the most free space.
        /// </summary>
        public static string GetHardDiskLargestFreeSpace()
        {
            return DriveInfo.GetDrives()
                .Where(d => d.DriveType == DriveType.Fixed && d.IsReady)
                .OrderByDescending(d => d.AvailableFreeSpace)
                .First().RootDirectory.FullName;
        }
    }
}
